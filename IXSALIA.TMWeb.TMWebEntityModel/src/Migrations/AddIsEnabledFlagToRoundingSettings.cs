namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddIsEnabledFlagToRoundingSettings : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIsEnabledFlagToRoundingSettings));
        
        string IMigrationMetadata.Id
        {
            get { return "201705101451543_AddIsEnabledFlagToRoundingSettings"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return global::SqlServer.Sqlite.SqliteMigrationTarget.Of<TMWebEntities>(); }
        }
        
        public override void Up()
        {
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_TotalTimeReductionSettings_IsEnabled", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_RoundingSettings_IsEnabled", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_TotalTimeReductionSettings_IsEnabled", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_RoundingSettings_IsEnabled", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_TotalTimeReductionSettings_IsEnabled", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_RoundingSettings_IsEnabled", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_TotalTimeReductionSettings_IsEnabled", c => c.Boolean(nullable: false, defaultValue: true));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_RoundingSettings_IsEnabled", c => c.Boolean(nullable: false, defaultValue: true));
        }
        
        public override void Down()
        {
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_RoundingSettings_IsEnabled");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_TotalTimeReductionSettings_IsEnabled");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_RoundingSettings_IsEnabled");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_TotalTimeReductionSettings_IsEnabled");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_RoundingSettings_IsEnabled");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_TotalTimeReductionSettings_IsEnabled");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_RoundingSettings_IsEnabled");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_TotalTimeReductionSettings_IsEnabled");
        }
    }
}
