/*
 * Reshapes the two violation-settings tables, one for daily work schedules and one for their
 * templates, so that each gains the same seven new integer setting columns and loses the same
 * three old ones. Entity Framework's migrator runs Up to apply the change and Down to reverse it.
 * The Id and model target that it uses to order and record this step come from the other half of
 * this partial class. Up adds all columns before dropping any. Down drops the seven added columns
 * and re-adds the three removed ones. No statement copies values between old and new columns, so a
 * round trip does not keep the old settings.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class AddRoundingSettings : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Every column added here is a non-nullable int with a default, so rows already in the
        /// table take that default instead of needing a value. The schedule table and the template
        /// table share every default except the rounding step.
        /// </summary>
        public override void Up()
        {
            // The flexitime group gets three columns, while the core-time group below gets four.
            // Only the core-time group gains ViolationTypeToPunish, which defaults to 3.
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_ViolationPunishmentApproach", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_TotalTimeReductionSettings_MaximalAdjustment", c => c.Int(nullable: false, defaultValue: 5));
            // Schedule rows start with a rounding step of 5. The template table gets 15 for the
            // same column.
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_RoundingSettings_RoundDownToMinuteStep", c => c.Int(nullable: false, defaultValue: 5));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_ViolationTypeToPunish", c => c.Int(nullable: false, defaultValue: 3));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_ViolationPunishmentApproach", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_TotalTimeReductionSettings_MaximalAdjustment", c => c.Int(nullable: false, defaultValue: 5));
            // Each column in this schedule block has a twin with the same name and type on the
            // template table. The twins differ only in the rounding default.
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_RoundingSettings_RoundDownToMinuteStep", c => c.Int(nullable: false, defaultValue: 5));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_ViolationPunishmentApproach", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_TotalTimeReductionSettings_MaximalAdjustment", c => c.Int(nullable: false, defaultValue: 5));
            // Template rows default to a rounding step of 15, so after the migration a template
            // and a schedule built before it round in different steps until someone edits them.
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_RoundingSettings_RoundDownToMinuteStep", c => c.Int(nullable: false, defaultValue: 15));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_ViolationTypeToPunish", c => c.Int(nullable: false, defaultValue: 3));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_ViolationPunishmentApproach", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_TotalTimeReductionSettings_MaximalAdjustment", c => c.Int(nullable: false, defaultValue: 5));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_RoundingSettings_RoundDownToMinuteStep", c => c.Int(nullable: false, defaultValue: 15));
            // The drops come only after all the additions. The values held in these three columns
            // are discarded rather than moved into the new MaximalAdjustment or
            // ViolationPunishmentApproach columns, so existing rows end up holding only the
            // defaults set above.
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_MaximalAdjustment");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_ViolationAdjustmentApproach");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_MaximalAdjustment");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_MaximalAdjustment");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_ViolationAdjustmentApproach");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_MaximalAdjustment");
        }
        
        /// <summary>
        /// Restores the earlier schema. The three old columns per table come back first, and then
        /// the seven new ones are dropped, with the template table handled before the schedule
        /// table in each phase.
        /// </summary>
        public override void Down()
        {
            // Unlike the columns Up adds, these are declared without a default value. The values
            // Up discarded are not recovered.
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_MaximalAdjustment", c => c.Int(nullable: false));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_ViolationAdjustmentApproach", c => c.Int(nullable: false));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_MaximalAdjustment", c => c.Int(nullable: false));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_MaximalAdjustment", c => c.Int(nullable: false));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_ViolationAdjustmentApproach", c => c.Int(nullable: false));
            AddColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_MaximalAdjustment", c => c.Int(nullable: false));
            // Dropping the new columns throws away any rounding, total-time reduction and
            // punishment settings that were stored after Up ran.
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_RoundingSettings_RoundDownToMinuteStep");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_TotalTimeReductionSettings_MaximalAdjustment");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_ViolationPunishmentApproach");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "CoreTimePeriodSettings_ViolationTypeToPunish");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_RoundingSettings_RoundDownToMinuteStep");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_TotalTimeReductionSettings_MaximalAdjustment");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "FlexitimePeriodSettings_ViolationPunishmentApproach");
            // The schedule-table drops mirror the template-table drops above one for one, so all
            // fourteen columns that Up added are removed.
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_RoundingSettings_RoundDownToMinuteStep");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_TotalTimeReductionSettings_MaximalAdjustment");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_ViolationPunishmentApproach");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "CoreTimePeriodSettings_ViolationTypeToPunish");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_RoundingSettings_RoundDownToMinuteStep");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_TotalTimeReductionSettings_MaximalAdjustment");
            DropColumn("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "FlexitimePeriodSettings_ViolationPunishmentApproach");
        }
    }
}
