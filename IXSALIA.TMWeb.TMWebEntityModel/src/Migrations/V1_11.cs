/*
 * Applies one schema step: it adds staff-info configuration, indexed evaluation result columns,
 * holiday regions, group mandatory overtime and per-staff holiday region assignments, then seeds a
 * default holiday region and links every existing holiday definition to it. The other part of this
 * partial class supplies the migration Id and target model through IMigrationMetadata. Up queues
 * the table, column, index and key operations before the seeding SQL, so that SQL runs once
 * HolidayRegion and HolidayDefinition.HolidayRegionId exist. Down reverses the schema changes by
 * dropping foreign keys first, then indexes, then columns and tables.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Text;
    using Properties;

    public partial class V1_11 : DbMigration
    {
        /// <summary>
        /// Operations run in the order they are queued here, so the seeding call must stay last.
        /// </summary>
        public override void Up()
        {
            CreateTable(
                "dbo.StaffInfoConfiguration",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        DayMandatoryBreakTime_Value = c.Double(nullable: false),
                        WeekBreakTimeWithinWorkingWeek_Value = c.Double(nullable: false),
                        WeekNumberOfDays = c.Int(nullable: false),
                        NumberOfShortWeeks = c.Int(nullable: false),
                        IsMonthlyOvertimePayment = c.Boolean(nullable: false),
                        IsYearlyOvertimePayment = c.Boolean(nullable: false),
                        UseNextShift = c.Boolean(nullable: false),
                        UseMixedShift = c.Boolean(nullable: false),
                        UseSplittedShift = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Both foreign keys are nullable, so a result column can exist without a configuration
            // or a premium definition, and deleting either parent is not cascaded.
            CreateTable(
                "dbo.WorkingDayEvaluationResultColumnWithIndexEntity",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Index = c.Int(nullable: false),
                        Type = c.Int(nullable: false),
                        Configuration_Id = c.Long(),
                        PremiumDefinitionId = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.StaffInfoConfiguration", t => t.Configuration_Id)
                .ForeignKey("dbo.PremiumDefinition", t => t.PremiumDefinitionId)
                .Index(t => t.PremiumDefinitionId)
                .Index(t => t.Configuration_Id);
            
            // IsDefault marks the region that the seeding SQL inserts with a value of 1.
            CreateTable(
                "dbo.HolidayRegion",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Name = c.String(maxLength: 50),
                        IsDefault = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Deleting a staff group cascades to its mandatory overtime rows because StaffGroupId
            // is required.
            CreateTable(
                "dbo.GroupMandatoryOvertime",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        StaffGroupId = c.Long(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                        Interval = c.Long(nullable: false),
                        Duration = c.Long(nullable: false),
                        Occurrences = c.Int(nullable: false),
                        IndefiniteRecurrence = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.StaffGroup", t => t.StaffGroupId, cascadeDelete: true)
                .Index(t => t.StaffGroupId);
            
            // Deleting a staff member cascades to their region assignments, while HolidayRegionId
            // is nullable and its deletion is not cascaded.
            CreateTable(
                "dbo.HolidayRegionAssignmentToStaff",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        StaffId = c.Long(nullable: false),
                        HolidayRegionId = c.Long(),
                        EffectiveUntilDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.HolidayRegion", t => t.HolidayRegionId)
                .ForeignKey("dbo.Staff", t => t.StaffId, cascadeDelete: true)
                .Index(t => t.StaffId)
                .Index(t => t.HolidayRegionId);
            
            AddColumn("dbo.StaffMasterData", "ContactDetails_IsEmailOnlyInformative", c => c.Boolean(nullable: false));
            // The column is nullable so existing holiday definitions stay valid until the seeding
            // SQL fills it.
            AddColumn("dbo.HolidayDefinition", "HolidayRegionId", c => c.Long());
            AlterColumn("dbo.UserDocument", "OriginalName", c => c.String(maxLength: 250));
            CreateIndex("dbo.HolidayDefinition", "HolidayRegionId");
            AddForeignKey("dbo.HolidayDefinition", "HolidayRegionId", "dbo.HolidayRegion", "Id");
            // Renaming keeps the existing values, which now appear under Common_Salutation.
            RenameColumn(table: "dbo.StaffMasterData", name: "Common_Gender", newName: "Common_Salutation");
            AddAssignedDefaultHolidayRegion();
        }
        
        /// <summary>
        /// Foreign keys are dropped before the indexes and tables they depend on, otherwise the
        /// DropTable calls would fail on referenced tables.
        /// </summary>
        public override void Down()
        {
          // This rename is the exact inverse of the one in Up.
          RenameColumn(table: "dbo.StaffMasterData", name: "Common_Salutation", newName: "Common_Gender");
          DropForeignKey("dbo.HolidayRegionAssignmentToStaff", "StaffId", "dbo.Staff");
          DropForeignKey("dbo.HolidayRegionAssignmentToStaff", "HolidayRegionId", "dbo.HolidayRegion");
          DropForeignKey("dbo.GroupMandatoryOvertime", "StaffGroupId", "dbo.StaffGroup");
          DropForeignKey("dbo.HolidayDefinition", "HolidayRegionId", "dbo.HolidayRegion");
          DropForeignKey("dbo.WorkingDayEvaluationResultColumnWithIndexEntity", "PremiumDefinitionId", "dbo.PremiumDefinition");
          DropForeignKey("dbo.WorkingDayEvaluationResultColumnWithIndexEntity", "Configuration_Id", "dbo.StaffInfoConfiguration");
          DropIndex("dbo.HolidayRegionAssignmentToStaff", new[] { "HolidayRegionId" });
          DropIndex("dbo.HolidayRegionAssignmentToStaff", new[] { "StaffId" });
          DropIndex("dbo.GroupMandatoryOvertime", new[] { "StaffGroupId" });
          DropIndex("dbo.HolidayDefinition", new[] { "HolidayRegionId" });
          DropIndex("dbo.WorkingDayEvaluationResultColumnWithIndexEntity", new[] { "Configuration_Id" });
          DropIndex("dbo.WorkingDayEvaluationResultColumnWithIndexEntity", new[] { "PremiumDefinitionId" });
          AlterColumn("dbo.UserDocument", "OriginalName", c => c.String(maxLength: 50));
          // The HolidayRegion foreign key and index were already dropped above, which allows this
          // column to be dropped.
          DropColumn("dbo.HolidayDefinition", "HolidayRegionId");
          DropColumn("dbo.StaffMasterData", "ContactDetails_IsEmailOnlyInformative");
          DropTable("dbo.HolidayRegionAssignmentToStaff");
          DropTable("dbo.GroupMandatoryOvertime");
          // Dropping this table also removes the default region row inserted by the seeding SQL.
          DropTable("dbo.HolidayRegion");
          DropTable("dbo.WorkingDayEvaluationResultColumnWithIndexEntity");
          DropTable("dbo.StaffInfoConfiguration");
        }

        /// <summary>
        /// Builds one T-SQL batch that inserts a default region and links every holiday definition
        /// to it.
        /// </summary>
        private void AddAssignedDefaultHolidayRegion()
        {
          // A null resource name becomes an empty string, and each single quote is doubled, so a
          // name such as O'Hare is written as 'O''Hare' inside the literal. SCOPE_IDENTITY returns
          // the Id generated by that insert. The UPDATE has no WHERE clause, so it sets every
          // HolidayDefinition row, including any that already hold a region.
          StringBuilder sb = new StringBuilder()
            .AppendLine("DECLARE @DefaultHolidayRegionId INT")
            .AppendLine("INSERT INTO[dbo].[HolidayRegion] ([Name], [IsDefault])")
            .AppendLine("VALUES ('"+(Resource.DefaultHolidayRegionName ?? string.Empty).Replace("'", "''")+"', 1)")
            .AppendLine("SELECT @DefaultHolidayRegionId = SCOPE_IDENTITY()")
            .AppendLine("UPDATE [dbo].[HolidayDefinition]")
            .AppendLine("SET HolidayRegionId = @DefaultHolidayRegionId");
          // The batch is queued as a migration operation and executes in order after the schema
          // operations queued before it.
          Sql(sb.ToString());
        }
    }
}
