/*
 * Defines one schema migration step for Entity Framework 6, run through `DbMigration`'s `Up` and
 * `Down`. `Up` renames the staff-group/access-right join table and rebuilds its key. It makes five
 * user-reference columns nullable, with foreign keys that no longer cascade. It adds four tables
 * plus new columns on `Contract` and `TimeBalance`, and drops one `EvaluationParameters` column.
 * `Down` undoes these steps in roughly reverse order. In both methods, keys and indexes on a
 * column are dropped before that column is altered and re-created after it.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class V1_3 : DbMigration
    {
        /// <summary>
        /// The steps run in a fixed order: the rename comes first, so every later call on the join
        /// table uses the new name. Foreign keys and indexes on `WhoId` and `CreatorId` are removed
        /// before the `AlterColumn` calls and rebuilt after them, because a column still bound to
        /// an index or constraint generally cannot be altered.
        /// </summary>
        public override void Up()
        {
            RenameTable(name: "dbo.StaffGroupAccessResourceRight", newName: "AccessResourceRightStaffGroup");
            // These five foreign keys come back later in `Up` without `cascadeDelete`, while
            // `Down` restores them with `cascadeDelete: true`. After `Up`, deleting a `User` no
            // longer deletes its change entries or documents.
            DropForeignKey("dbo.ChangeEntryForAbsenceCause", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForGroupAbsence", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForStaffAbsence", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForTimeBooking", "WhoId", "dbo.User");
            DropForeignKey("dbo.UserDocument", "CreatorId", "dbo.User");
            // The single-column indexes are dropped for the same reason as the keys above, and are
            // recreated once the columns are nullable.
            DropIndex("dbo.ChangeEntryForAbsenceCause", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForGroupAbsence", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForStaffAbsence", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForTimeBooking", new[] { "WhoId" });
            DropIndex("dbo.UserDocument", new[] { "CreatorId" });
            // The primary key is dropped only to be added again with its columns swapped:
            // `AccessResourceRight_Id` first, `StaffGroup_Id` second. `Down` restores the old
            // order.
            DropPrimaryKey("dbo.AccessResourceRightStaffGroup");
            // Holds per-staff, per-day correction rows, deleted together with their `Staff` row.
            // Durations are stored as `long` tick counts (100 ns units, so one hour is
            // 36,000,000,000). The only column that differs from the variable table is
            // `DailyWorkDurationAsTicks`, which is required here and nullable there.
            CreateTable(
                "dbo.AutoFixedTimeAccountCorrection",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        StaffId = c.Long(nullable: false),
                        DayDate = c.DateTime(nullable: false),
                        TimeCorrectionType = c.Long(),
                        IsAutomaticallyCreated = c.Boolean(nullable: false),
                        MonthlyTimeAccountCorrectionAsTicks = c.Long(nullable: false),
                        DailyWorkDurationAsTicks = c.Long(nullable: false),
                        Comment = c.String(maxLength: 250),
                        DailyTargetWorkTimeAsTicks = c.Long(),
                        ItemToManuallyEditId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Staff", t => t.StaffId, cascadeDelete: true)
                .Index(t => t.StaffId);
            
            // Same shape as the fixed-correction table, except that `DailyWorkDurationAsTicks` may
            // be null.
            CreateTable(
                "dbo.AutoVariableTimeAccountCorrection",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        StaffId = c.Long(nullable: false),
                        DayDate = c.DateTime(nullable: false),
                        TimeCorrectionType = c.Long(),
                        IsAutomaticallyCreated = c.Boolean(nullable: false),
                        MonthlyTimeAccountCorrectionAsTicks = c.Long(nullable: false),
                        DailyWorkDurationAsTicks = c.Long(),
                        Comment = c.String(maxLength: 250),
                        DailyTargetWorkTimeAsTicks = c.Long(),
                        ItemToManuallyEditId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Staff", t => t.StaffId, cascadeDelete: true)
                .Index(t => t.StaffId);
            
            // Holds one date range per row for a staff member, with three required tick amounts.
            // It cascades on `Staff` delete like the two correction tables.
            CreateTable(
                "dbo.MandatoryOvertime",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        StaffId = c.Long(nullable: false),
                        FromDate = c.DateTime(nullable: false),
                        UntilDate = c.DateTime(nullable: false),
                        MonthlyTimeCorrectionAsTicks = c.Long(nullable: false),
                        ExpectedOvertimePerMonthAsTicks = c.Long(nullable: false),
                        DailyOvertimeAsTicks = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Staff", t => t.StaffId, cascadeDelete: true)
                .Index(t => t.StaffId);
            
            // A standalone table with no foreign keys. `Name` is capped at 120 characters and
            // `Path` at 30.
            CreateTable(
                "dbo.Recovery",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        Name = c.String(maxLength: 120),
                        Path = c.String(maxLength: 30),
                    })
                .PrimaryKey(t => t.Id);
            
            // Existing `Contract` rows need a value for this non-null column, so it defaults to
            // false. The next column defaults to 1.
            AddColumn("dbo.Contract", "IsHolidaySeenAsWorkingDay", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Contract", "CalculationBehaviourOnHolidayAsNonWorkingDay", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_IsEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            // The remaining non-null `Contract` columns give no `defaultValue`. What existing rows
            // receive for them is left to the migration SQL generator.
            AddColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_Type", c => c.Int(nullable: false));
            AddColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_ValueAsTicks", c => c.Long(nullable: false));
            AddColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_Comment", c => c.String(maxLength: 250));
            AddColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_IsUpperBalanceBoundEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_UpperBalanceBoundAsTicks", c => c.Long(nullable: false));
            AddColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_IsLowerBalanceBoundEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_LowerBalanceBoundAsTicks", c => c.Long(nullable: false));
            // Each new `TimeBalance` column defaults to 0, so existing balances start with no
            // correction amount.
            AddColumn("dbo.TimeBalance", "HolidayTimeAccountCorrection", c => c.Long(nullable: false, defaultValue: 0L));
            AddColumn("dbo.TimeBalance", "AutoVariableTimeAccountCorrection", c => c.Long(nullable: false, defaultValue: 0L));
            AddColumn("dbo.TimeBalance", "AutoFixedTimeAccountCorrection", c => c.Long(nullable: false, defaultValue: 0L));
            // `c.Long()` with no `nullable` argument makes the column nullable, so a change entry
            // or document may now have no user.
            AlterColumn("dbo.ChangeEntryForAbsenceCause", "WhoId", c => c.Long());
            AlterColumn("dbo.ChangeEntryForGroupAbsence", "WhoId", c => c.Long());
            AlterColumn("dbo.ChangeEntryForStaffAbsence", "WhoId", c => c.Long());
            AlterColumn("dbo.ChangeEntryForTimeBooking", "WhoId", c => c.Long());
            AlterColumn("dbo.UserDocument", "CreatorId", c => c.Long());
            // Rebuilds the join-table key with `AccessResourceRight_Id` as the leading column.
            AddPrimaryKey("dbo.AccessResourceRightStaffGroup", new[] { "AccessResourceRight_Id", "StaffGroup_Id" });
            // Recreated only now, after the columns became nullable.
            CreateIndex("dbo.ChangeEntryForAbsenceCause", "WhoId");
            CreateIndex("dbo.ChangeEntryForGroupAbsence", "WhoId");
            CreateIndex("dbo.ChangeEntryForStaffAbsence", "WhoId");
            CreateIndex("dbo.ChangeEntryForTimeBooking", "WhoId");
            CreateIndex("dbo.UserDocument", "CreatorId");
            // Re-added with no `cascadeDelete` argument, unlike the keys `Down` restores.
            AddForeignKey("dbo.ChangeEntryForAbsenceCause", "WhoId", "dbo.User", "Id");
            AddForeignKey("dbo.ChangeEntryForGroupAbsence", "WhoId", "dbo.User", "Id");
            AddForeignKey("dbo.ChangeEntryForStaffAbsence", "WhoId", "dbo.User", "Id");
            AddForeignKey("dbo.ChangeEntryForTimeBooking", "WhoId", "dbo.User", "Id");
            AddForeignKey("dbo.UserDocument", "CreatorId", "dbo.User", "Id");
            // Runs last in `Up`. Any data held in `LongNoBreakDuration` is discarded.
            DropColumn("dbo.EvaluationParameters", "LongNoBreakDuration");
        }
        
        /// <summary>
        /// Reverses `Up`. The new tables' foreign keys and `StaffId` indexes are removed before
        /// those tables are dropped. The join table keeps its new name until the final step, so
        /// every earlier call here refers to `AccessResourceRightStaffGroup`.
        /// </summary>
        public override void Down()
        {
            // Re-adds the column as a non-null `long` with no `defaultValue`. Values dropped by
            // `Up` are not brought back.
            AddColumn("dbo.EvaluationParameters", "LongNoBreakDuration", c => c.Long(nullable: false));
            DropForeignKey("dbo.UserDocument", "CreatorId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForTimeBooking", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForStaffAbsence", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForGroupAbsence", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForAbsenceCause", "WhoId", "dbo.User");
            // These are the `Staff` foreign keys created with the three new tables, removed so the
            // tables can be dropped further down.
            DropForeignKey("dbo.MandatoryOvertime", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.AutoVariableTimeAccountCorrection", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.AutoFixedTimeAccountCorrection", "StaffId", "dbo.Staff");
            DropIndex("dbo.MandatoryOvertime", new[] { "StaffId" });
            DropIndex("dbo.AutoVariableTimeAccountCorrection", new[] { "StaffId" });
            DropIndex("dbo.UserDocument", new[] { "CreatorId" });
            DropIndex("dbo.ChangeEntryForTimeBooking", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForStaffAbsence", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForGroupAbsence", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForAbsenceCause", new[] { "WhoId" });
            DropIndex("dbo.AutoFixedTimeAccountCorrection", new[] { "StaffId" });
            // Dropped so the key can be added back in its former column order before the rename.
            DropPrimaryKey("dbo.AccessResourceRightStaffGroup");
            // Returns the user references to non-null before their indexes and cascading foreign
            // keys are rebuilt.
            AlterColumn("dbo.UserDocument", "CreatorId", c => c.Long(nullable: false));
            AlterColumn("dbo.ChangeEntryForTimeBooking", "WhoId", c => c.Long(nullable: false));
            AlterColumn("dbo.ChangeEntryForStaffAbsence", "WhoId", c => c.Long(nullable: false));
            AlterColumn("dbo.ChangeEntryForGroupAbsence", "WhoId", c => c.Long(nullable: false));
            AlterColumn("dbo.ChangeEntryForAbsenceCause", "WhoId", c => c.Long(nullable: false));
            // Removing these columns discards the correction values stored in them.
            DropColumn("dbo.TimeBalance", "AutoFixedTimeAccountCorrection");
            DropColumn("dbo.TimeBalance", "AutoVariableTimeAccountCorrection");
            DropColumn("dbo.TimeBalance", "HolidayTimeAccountCorrection");
            DropColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_LowerBalanceBoundAsTicks");
            DropColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_IsLowerBalanceBoundEnabled");
            DropColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_UpperBalanceBoundAsTicks");
            DropColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_IsUpperBalanceBoundEnabled");
            DropColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_Comment");
            DropColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_ValueAsTicks");
            DropColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_Type");
            DropColumn("dbo.Contract", "AutoTimeAccountCorrectionSettings_IsEnabled");
            DropColumn("dbo.Contract", "CalculationBehaviourOnHolidayAsNonWorkingDay");
            DropColumn("dbo.Contract", "IsHolidaySeenAsWorkingDay");
            // Drops the four tables created in `Up`, together with their rows.
            DropTable("dbo.Recovery");
            DropTable("dbo.MandatoryOvertime");
            DropTable("dbo.AutoVariableTimeAccountCorrection");
            DropTable("dbo.AutoFixedTimeAccountCorrection");
            // Restores the key with `StaffGroup_Id` leading, matching the order that `Up`
            // replaced.
            AddPrimaryKey("dbo.AccessResourceRightStaffGroup", new[] { "StaffGroup_Id", "AccessResourceRight_Id" });
            CreateIndex("dbo.UserDocument", "CreatorId");
            CreateIndex("dbo.ChangeEntryForTimeBooking", "WhoId");
            CreateIndex("dbo.ChangeEntryForStaffAbsence", "WhoId");
            CreateIndex("dbo.ChangeEntryForGroupAbsence", "WhoId");
            CreateIndex("dbo.ChangeEntryForAbsenceCause", "WhoId");
            // Unlike `Up`, the foreign keys are restored with `cascadeDelete: true`, so deleting a
            // `User` again removes its dependent rows.
            AddForeignKey("dbo.UserDocument", "CreatorId", "dbo.User", "Id", cascadeDelete: true);
            AddForeignKey("dbo.ChangeEntryForTimeBooking", "WhoId", "dbo.User", "Id", cascadeDelete: true);
            AddForeignKey("dbo.ChangeEntryForStaffAbsence", "WhoId", "dbo.User", "Id", cascadeDelete: true);
            AddForeignKey("dbo.ChangeEntryForGroupAbsence", "WhoId", "dbo.User", "Id", cascadeDelete: true);
            AddForeignKey("dbo.ChangeEntryForAbsenceCause", "WhoId", "dbo.User", "Id", cascadeDelete: true);
            // Comes last because every earlier step in `Down` addresses the table by its new name.
            RenameTable(name: "dbo.AccessResourceRightStaffGroup", newName: "StaffGroupAccessResourceRight");
        }
    }
}
