namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class V1_5 : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.HiddenStaffInIrregularityReport",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        HiddenStaffId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Staff", t => t.HiddenStaffId, cascadeDelete: true)
                .Index(t => t.HiddenStaffId);
            
            CreateTable(
                "dbo.CategoryPrecondition",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        CategoryId = c.Long(nullable: false),
                        Stamping = c.Int(nullable: false),
                        OperatorEqual = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Category", t => t.CategoryId, cascadeDelete: true)
                .Index(t => t.CategoryId);
            
            AddColumn("dbo.DailyWorkSchedule", "MaximumCreditedHoursSettings_IsEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.DailyWorkSchedule", "MaximumCreditedHoursSettings_SourceType", c => c.Int(nullable: false));
            AddColumn("dbo.DailyWorkSchedule", "MaximumCreditedHoursSettings_Value", c => c.Long(nullable: false));
            AddColumn("dbo.DailyWorkSchedule", "MaximumCreditedHoursSettings_ProcessingType", c => c.Int(nullable: false));
            AddColumn("dbo.StaffGroup", "Number", c => c.Long(nullable: false));
            SetInitialNumberOfExistingStaffGroups();
            AddColumn("dbo.DailyWorkScheduleTemplate", "MaximumCreditedHoursSettings_IsEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.DailyWorkScheduleTemplate", "MaximumCreditedHoursSettings_SourceType", c => c.Int(nullable: false));
            AddColumn("dbo.DailyWorkScheduleTemplate", "MaximumCreditedHoursSettings_Value", c => c.Long(nullable: false));
            AddColumn("dbo.DailyWorkScheduleTemplate", "MaximumCreditedHoursSettings_ProcessingType", c => c.Int(nullable: false));
            AddColumn("dbo.EvaluationParameters", "MaximumCreditedHoursProcessingType", c => c.Int(nullable: false));
            CreateIndex("dbo.StaffGroup", "Number", unique: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.CategoryPrecondition", "CategoryId", "dbo.Category");
            DropForeignKey("dbo.HiddenStaffInIrregularityReport", "HiddenStaffId", "dbo.Staff");
            DropIndex("dbo.CategoryPrecondition", new[] { "CategoryId" });
            DropIndex("dbo.HiddenStaffInIrregularityReport", new[] { "HiddenStaffId" });
            DropIndex("dbo.StaffGroup", new[] { "Number" });

            DropColumn("dbo.EvaluationParameters", "MaximumCreditedHoursProcessingType");
            DropColumn("dbo.DailyWorkScheduleTemplate", "MaximumCreditedHoursSettings_ProcessingType");
            DropColumn("dbo.DailyWorkScheduleTemplate", "MaximumCreditedHoursSettings_Value");
            DropColumn("dbo.DailyWorkScheduleTemplate", "MaximumCreditedHoursSettings_SourceType");
            DropColumn("dbo.DailyWorkScheduleTemplate", "MaximumCreditedHoursSettings_IsEnabled");

            DropColumn("dbo.StaffGroup", "Number");
            DropColumn("dbo.DailyWorkSchedule", "MaximumCreditedHoursSettings_ProcessingType");
            DropColumn("dbo.DailyWorkSchedule", "MaximumCreditedHoursSettings_Value");
            DropColumn("dbo.DailyWorkSchedule", "MaximumCreditedHoursSettings_SourceType");
            DropColumn("dbo.DailyWorkSchedule", "MaximumCreditedHoursSettings_IsEnabled");

            DropTable("dbo.CategoryPrecondition");
            DropTable("dbo.HiddenStaffInIrregularityReport");
        }

        private void SetInitialNumberOfExistingStaffGroups()
        {
            var query = new System.Text.StringBuilder();

            query.AppendLine("DECLARE @Enumerator CURSOR")
                .AppendLine("SET @Enumerator = CURSOR LOCAL FAST_FORWARD FOR")
                .AppendLine("SELECT Id")
                .AppendLine("FROM StaffGroup")
                .AppendLine("ORDER BY Id")
                .AppendLine()
                .AppendLine("OPEN @Enumerator")
                .AppendLine()
                .AppendLine("DECLARE @StaffGroupId int")
                .AppendLine("DECLARE @Counter int")
                .AppendLine("SET @Counter = 0")
                .AppendLine()
                .AppendLine("WHILE (1=1)")
                .AppendLine("BEGIN")
                .AppendLine("\tFETCH NEXT FROM @Enumerator INTO @StaffGroupId")
                .AppendLine("    IF (@@FETCH_STATUS <> 0)")
                .AppendLine("        break")
                .AppendLine()
                .AppendLine("\tSET @Counter = @Counter + 1")
                .AppendLine()
                .AppendLine("\tUPDATE [dbo].[StaffGroup]")
                .AppendLine("\tSET [Number] = @Counter")
                .AppendLine("\tWHERE [Id] = @StaffGroupId")
                .AppendLine("END");
            
            Sql(query.ToString());
        }
    }
}
