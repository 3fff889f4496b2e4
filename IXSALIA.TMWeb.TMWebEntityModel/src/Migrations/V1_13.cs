/*
 * Moves the database schema forward to add shift scheduling, and back again, as an Entity
 * Framework 6 code-first migration whose Up and Down methods are run by the migrations runner. Up
 * renames the daily-schedule link column in the four break tables and creates seven shift tables.
 * It also adds ShiftScheduleId to DailyWorkSchedule and makes its WeeklyWorkScheduleId optional,
 * so a row no longer needs a weekly schedule. Down undoes the steps in reverse: it drops
 * constraints and indexes first, then columns and tables, and then restores the old names. The two
 * methods must stay mirror images, so any step added to one needs its inverse in the other.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class V1_13 : DbMigration
    {
        /// <summary>
        /// Applies the schema change. The index drop at the top and the index creation near the end
        /// bracket the column alterations that depend on them.
        /// </summary>
        public override void Up()
        {
            // SQL Server refuses to alter a column that an index depends on, so this index is
            // removed here and recreated after WeeklyWorkScheduleId is made nullable further down.
            DropIndex("dbo.DailyWorkSchedule", new[] { "WeeklyWorkScheduleId" });
            // Only the column name changes in each break table, and the stored foreign-key values
            // are kept as they are.
            RenameColumn(table: "dbo.FixedBreak", name: "DailyWorkSchedule_Id", newName: "DailyWorkScheduleBase_Id");
            RenameColumn(table: "dbo.FlexibleBreak", name: "DailyWorkSchedule_Id", newName: "DailyWorkScheduleBase_Id");
            RenameColumn(table: "dbo.WorkingDayBreak", name: "DailyWorkSchedule_Id", newName: "DailyWorkScheduleBase_Id");
            RenameColumn(table: "dbo.TimeDependentBreak", name: "DailyWorkSchedule_Id", newName: "DailyWorkScheduleBase_Id");
            // EF6 builds an index name as IX_ plus the column names when DropIndex or CreateIndex
            // is given only columns. Renaming the indexes to match the renamed columns keeps those
            // later column-based calls able to find them.
            RenameIndex(table: "dbo.FixedBreak", name: "IX_DailyWorkSchedule_Id", newName: "IX_DailyWorkScheduleBase_Id");
            RenameIndex(table: "dbo.FlexibleBreak", name: "IX_DailyWorkSchedule_Id", newName: "IX_DailyWorkScheduleBase_Id");
            RenameIndex(table: "dbo.WorkingDayBreak", name: "IX_DailyWorkSchedule_Id", newName: "IX_DailyWorkScheduleBase_Id");
            RenameIndex(table: "dbo.TimeDependentBreak", name: "IX_DailyWorkSchedule_Id", newName: "IX_DailyWorkScheduleBase_Id");
            // Root table of the shift model that most of the new tables hang off. The unique index
            // on Number rejects two schedules with the same number.
            CreateTable(
                "dbo.ShiftSchedule",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Number = c.String(maxLength: 50),
                        Name = c.String(maxLength: 250),
                        CallerId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Number, unique: true);
            
            // Each row ties one day of a ShiftSchedule to an existing DailyWorkSchedule. Deleting
            // the ShiftSchedule removes these rows, but the DailyWorkSchedule link has no cascade,
            // so a referenced DailyWorkSchedule cannot be deleted on its own.
            CreateTable(
                "dbo.DailyShiftSchedule",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        DailyWorkScheduleId = c.Long(nullable: false),
                        Name = c.String(maxLength: 50),
                        DayOfWeek = c.String(maxLength: 2),
                        Sequence = c.Int(nullable: false),
                        StartTimeLowerBound = c.Long(),
                        StartTimeUpperBound = c.Long(),
                        Duration = c.Long(nullable: false),
                        DailyPauseLength = c.Long(nullable: false),
                        CumulatedLatenessTolerance = c.Long(),
                        ShiftScheduleId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.DailyWorkSchedule", t => t.DailyWorkScheduleId)
                .ForeignKey("dbo.ShiftSchedule", t => t.ShiftScheduleId, cascadeDelete: true)
                .Index(t => t.DailyWorkScheduleId)
                .Index(t => t.ShiftScheduleId);
            
            // The key combines the parent definition with an identity Id, so items are always
            // addressed within their definition. DailyShiftScheduleId is nullable, so an item may
            // carry no daily shift. Deleting the definition deletes its items.
            CreateTable(
                "dbo.ShiftSequenceItem",
                c => new
                    {
                        ShiftSequenceDefinitionId = c.Long(nullable: false),
                        Id = c.Long(nullable: false, identity: true),
                        Index = c.Int(nullable: false),
                        DailyShiftScheduleId = c.Long(),
                    })
                .PrimaryKey(t => new { t.ShiftSequenceDefinitionId, t.Id })
                .ForeignKey("dbo.DailyShiftSchedule", t => t.DailyShiftScheduleId)
                .ForeignKey("dbo.ShiftSequenceDefinition", t => t.ShiftSequenceDefinitionId, cascadeDelete: true)
                .Index(t => t.ShiftSequenceDefinitionId)
                .Index(t => t.DailyShiftScheduleId);
            
            // Belongs to one ShiftSchedule and is deleted with it. The items and groups that point
            // at it are defined in the neighbouring tables.
            CreateTable(
                "dbo.ShiftSequenceDefinition",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ShiftScheduleId = c.Long(nullable: false),
                        Number = c.String(maxLength: 50),
                        ChangeoverTimeCircleLength = c.Int(nullable: false),
                        Duration = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.ShiftSchedule", t => t.ShiftScheduleId, cascadeDelete: true)
                .Index(t => t.ShiftScheduleId);
            
            // The cascade runs only from ShiftSchedule. The link to ShiftSequenceDefinition has
            // none, so a definition cannot be deleted directly while a group still uses it, even
            // though its items would cascade.
            CreateTable(
                "dbo.ShiftGroup",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ShiftScheduleId = c.Long(nullable: false),
                        ShiftSequenceDefinitionId = c.Long(nullable: false),
                        Name = c.String(maxLength: 50),
                        Offset = c.Long(),
                        BeginTime = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.ShiftSchedule", t => t.ShiftScheduleId, cascadeDelete: true)
                .ForeignKey("dbo.ShiftSequenceDefinition", t => t.ShiftSequenceDefinitionId)
                .Index(t => t.ShiftScheduleId)
                .Index(t => t.ShiftSequenceDefinitionId);
            
            // Assignments are removed when their Staff row or their ShiftSchedule is deleted.
            // Deleting a ShiftGroup directly fails while assignments still reference it. StaffId
            // is nullable, so an assignment may exist without staff.
            CreateTable(
                "dbo.ShiftGroupAssignment",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ShiftScheduleId = c.Long(nullable: false),
                        ShiftGroupId = c.Long(nullable: false),
                        StaffId = c.Long(),
                        BeginOn = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.ShiftGroup", t => t.ShiftGroupId)
                .ForeignKey("dbo.ShiftSchedule", t => t.ShiftScheduleId, cascadeDelete: true)
                .ForeignKey("dbo.Staff", t => t.StaffId, cascadeDelete: true)
                .Index(t => t.StaffId)
                .Index(t => t.ShiftScheduleId)
                .Index(t => t.ShiftGroupId);
            
            // ShiftScheduleId is both the key and the foreign key, so a ShiftSchedule has at most
            // one settings row. Because that link has no cascade, the settings row must be removed
            // before its ShiftSchedule can be deleted.
            CreateTable(
                "dbo.ShiftSequenceDefinitionSettings",
                c => new
                    {
                        ShiftScheduleId = c.Long(nullable: false),
                        ImpactsDailyWorkingTimes = c.Boolean(nullable: false),
                        AddLatenessImpactsFreeShiftsToTimeAccount = c.Boolean(nullable: false),
                        IsOvertimeReduced = c.Boolean(nullable: false),
                        FreeShiftPausesImpact = c.Boolean(nullable: false),
                        FreeShiftOvertimeImpact = c.Boolean(nullable: false),
                        NightDutyOvertimeImpact = c.Boolean(nullable: false),
                        ParticipateInExtraLeave = c.Boolean(nullable: false),
                        ParticipateInSpecialLeaveDays = c.Boolean(nullable: false),
                        HolidayImpactDetermination = c.Long(),
                        HolidayToleranceDays = c.Int(nullable: false),
                        ImpactsCaseOfIllness = c.Boolean(nullable: false),
                        RecalculateOnHolidayType = c.Long(),
                        RecalculateOnHolidayTypeCount = c.Int(nullable: false),
                        HolidayRegionId = c.Long(),
                    })
                .PrimaryKey(t => t.ShiftScheduleId)
                .ForeignKey("dbo.HolidayRegion", t => t.HolidayRegionId)
                .ForeignKey("dbo.ShiftSchedule", t => t.ShiftScheduleId)
                .Index(t => t.ShiftScheduleId)
                .Index(t => t.HolidayRegionId);
            
            // Existing Staff rows need a value for this non-nullable column when it is added.
            AddColumn("dbo.Staff", "LicenseSettings_IsShiftWorker", c => c.Boolean(nullable: false));
            AddColumn("dbo.Contract", "ShiftScheduleId", c => c.Long());
            AddColumn("dbo.PeriodDependentPremium", "IsUsingMinRequiredWorkingTimes", c => c.Boolean(nullable: false));
            // The explicit default fills this non-nullable column for every existing
            // PeriodDependentPremium row. Changing the number changes what those rows receive.
            AddColumn("dbo.PeriodDependentPremium", "MinRequiredWorkingTimes", c => c.Long(nullable: false, defaultValue: 72000000000L));
            // Nullable, so existing daily schedules stay valid without a shift schedule.
            AddColumn("dbo.DailyWorkSchedule", "ShiftScheduleId", c => c.Long());
            AddColumn("dbo.DailyWorkSchedule", "WorkScheduleType", c => c.Int(nullable: false));
            // Both columns become optional, so DailyWorkSchedule rows can be written without a
            // weekly schedule or a reference point type.
            AlterColumn("dbo.DailyWorkSchedule", "WeeklyWorkScheduleId", c => c.Long());
            AlterColumn("dbo.DailyWorkSchedule", "ReferencePointInTimeType", c => c.Int());
            // The indexes are created before the foreign keys that use the same columns.
            CreateIndex("dbo.Contract", "ShiftScheduleId");
            CreateIndex("dbo.DailyWorkSchedule", "ShiftScheduleId");
            CreateIndex("dbo.DailyWorkSchedule", "WeeklyWorkScheduleId");
            // No cascade here, so a ShiftSchedule cannot be deleted while a Contract still points
            // at it.
            AddForeignKey("dbo.Contract", "ShiftScheduleId", "dbo.ShiftSchedule", "Id");
            // Unlike the Contract link, deleting a ShiftSchedule deletes the DailyWorkSchedule
            // rows that reference it.
            AddForeignKey("dbo.DailyWorkSchedule", "ShiftScheduleId", "dbo.ShiftSchedule", "Id", cascadeDelete: true);
        }
        
        /// <summary>
        /// Reverts Up. Constraints go first, then indexes, then columns, then tables, then the
        /// renames, because each later step would fail while the earlier objects still depend on
        /// it.
        /// </summary>
        public override void Down()
        {
            // All foreign keys that touch the new tables and columns are dropped first, so the
            // drops that follow are not blocked by references.
            DropForeignKey("dbo.ShiftSequenceDefinitionSettings", "ShiftScheduleId", "dbo.ShiftSchedule");
            DropForeignKey("dbo.ShiftSequenceDefinitionSettings", "HolidayRegionId", "dbo.HolidayRegion");
            DropForeignKey("dbo.ShiftSequenceItem", "ShiftSequenceDefinitionId", "dbo.ShiftSequenceDefinition");
            DropForeignKey("dbo.ShiftSequenceDefinition", "ShiftScheduleId", "dbo.ShiftSchedule");
            DropForeignKey("dbo.ShiftGroup", "ShiftSequenceDefinitionId", "dbo.ShiftSequenceDefinition");
            DropForeignKey("dbo.ShiftGroup", "ShiftScheduleId", "dbo.ShiftSchedule");
            DropForeignKey("dbo.ShiftGroupAssignment", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.ShiftGroupAssignment", "ShiftScheduleId", "dbo.ShiftSchedule");
            DropForeignKey("dbo.ShiftGroupAssignment", "ShiftGroupId", "dbo.ShiftGroup");
            DropForeignKey("dbo.ShiftSequenceItem", "DailyShiftScheduleId", "dbo.DailyShiftSchedule");
            DropForeignKey("dbo.DailyShiftSchedule", "ShiftScheduleId", "dbo.ShiftSchedule");
            DropForeignKey("dbo.DailyWorkSchedule", "ShiftScheduleId", "dbo.ShiftSchedule");
            DropForeignKey("dbo.DailyShiftSchedule", "DailyWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.Contract", "ShiftScheduleId", "dbo.ShiftSchedule");
            // Indexes must be gone before their columns or tables can be dropped.
            DropIndex("dbo.ShiftSequenceDefinitionSettings", new[] { "HolidayRegionId" });
            DropIndex("dbo.ShiftSequenceDefinitionSettings", new[] { "ShiftScheduleId" });
            DropIndex("dbo.ShiftGroupAssignment", new[] { "ShiftGroupId" });
            DropIndex("dbo.ShiftGroupAssignment", new[] { "ShiftScheduleId" });
            DropIndex("dbo.ShiftGroupAssignment", new[] { "StaffId" });
            DropIndex("dbo.ShiftGroup", new[] { "ShiftSequenceDefinitionId" });
            DropIndex("dbo.ShiftGroup", new[] { "ShiftScheduleId" });
            DropIndex("dbo.ShiftSequenceDefinition", new[] { "ShiftScheduleId" });
            DropIndex("dbo.ShiftSequenceItem", new[] { "DailyShiftScheduleId" });
            DropIndex("dbo.ShiftSequenceItem", new[] { "ShiftSequenceDefinitionId" });
            // The index that Up recreated on WeeklyWorkScheduleId is dropped again so the column
            // can be altered back. It is rebuilt as the last step.
            DropIndex("dbo.DailyWorkSchedule", new[] { "WeeklyWorkScheduleId" });
            DropIndex("dbo.DailyWorkSchedule", new[] { "ShiftScheduleId" });
            DropIndex("dbo.DailyShiftSchedule", new[] { "ShiftScheduleId" });
            DropIndex("dbo.DailyShiftSchedule", new[] { "DailyWorkScheduleId" });
            DropIndex("dbo.ShiftSchedule", new[] { "Number" });
            DropIndex("dbo.Contract", new[] { "ShiftScheduleId" });
            // Making these columns non-nullable again requires every DailyWorkSchedule row to have
            // a ReferencePointInTimeType and a WeeklyWorkScheduleId. A single null makes the
            // alteration fail.
            AlterColumn("dbo.DailyWorkSchedule", "ReferencePointInTimeType", c => c.Int(nullable: false));
            AlterColumn("dbo.DailyWorkSchedule", "WeeklyWorkScheduleId", c => c.Long(nullable: false));
            // Dropping these columns discards their data, including the shift link on daily
            // schedules and the premium settings.
            DropColumn("dbo.DailyWorkSchedule", "WorkScheduleType");
            DropColumn("dbo.DailyWorkSchedule", "ShiftScheduleId");
            DropColumn("dbo.PeriodDependentPremium", "MinRequiredWorkingTimes");
            DropColumn("dbo.PeriodDependentPremium", "IsUsingMinRequiredWorkingTimes");
            DropColumn("dbo.Contract", "ShiftScheduleId");
            DropColumn("dbo.Staff", "LicenseSettings_IsShiftWorker");
            // With the foreign keys already gone, the drop order is not forced by references. All
            // shift data is lost here.
            DropTable("dbo.ShiftSequenceDefinitionSettings");
            DropTable("dbo.ShiftGroupAssignment");
            DropTable("dbo.ShiftGroup");
            DropTable("dbo.ShiftSequenceDefinition");
            DropTable("dbo.ShiftSequenceItem");
            DropTable("dbo.DailyShiftSchedule");
            DropTable("dbo.ShiftSchedule");
            // Mirrors the renames in Up so the column-based index names match the restored column
            // names.
            RenameIndex(table: "dbo.TimeDependentBreak", name: "IX_DailyWorkScheduleBase_Id", newName: "IX_DailyWorkSchedule_Id");
            RenameIndex(table: "dbo.WorkingDayBreak", name: "IX_DailyWorkScheduleBase_Id", newName: "IX_DailyWorkSchedule_Id");
            RenameIndex(table: "dbo.FlexibleBreak", name: "IX_DailyWorkScheduleBase_Id", newName: "IX_DailyWorkSchedule_Id");
            RenameIndex(table: "dbo.FixedBreak", name: "IX_DailyWorkScheduleBase_Id", newName: "IX_DailyWorkSchedule_Id");
            RenameColumn(table: "dbo.TimeDependentBreak", name: "DailyWorkScheduleBase_Id", newName: "DailyWorkSchedule_Id");
            RenameColumn(table: "dbo.WorkingDayBreak", name: "DailyWorkScheduleBase_Id", newName: "DailyWorkSchedule_Id");
            RenameColumn(table: "dbo.FlexibleBreak", name: "DailyWorkScheduleBase_Id", newName: "DailyWorkSchedule_Id");
            RenameColumn(table: "dbo.FixedBreak", name: "DailyWorkScheduleBase_Id", newName: "DailyWorkSchedule_Id");
            // Restores the index that existed on WeeklyWorkScheduleId before Up ran.
            CreateIndex("dbo.DailyWorkSchedule", "WeeklyWorkScheduleId");
        }
    }
}
