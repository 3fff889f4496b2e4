namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Undoes the initial schema step by removing every foreign key, then every index, then
        /// every table it created. Once this runs, all rows in these tables are gone, and the
        /// method does not try to keep or move any data. The three phases have to stay in this
        /// order. SQL Server refuses to drop a table that is still referenced by a foreign key. It
        /// also refuses to drop a table when a foreign key constraint elsewhere still points at it.
        /// </summary>
        public override void Down()
        {
            // These first constraints tie derived tables to their base tables by a shared Id, as
            // with a premium definition or an error entry subtype. They are removed before
            // anything else because the base tables PremiumDefinition and ErrorEntry are dropped
            // near the very end. Any subtype key left in place would block those drops.
            DropForeignKey("dbo.WorkingDayTotalTimePremiumDefinition", "Id", "dbo.PremiumDefinition");
            DropForeignKey("dbo.TimeBookingsCouldNotBeImportedErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.PeriodDependentPremiumDefinition", "Id", "dbo.PremiumDefinition");
            DropForeignKey("dbo.OvertimePremiumDefinition", "Id", "dbo.PremiumDefinition");
            DropForeignKey("dbo.OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.OutgoingStaffSyncWasNotSuccessfulErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.OutgoingLeaveSyncWasNotSuccessfulErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.HolidayPremiumDefinition", "Id", "dbo.PremiumDefinition");
            DropForeignKey("dbo.FullOutgoingSyncWasNotSuccessfulErrorEntry", "Id", "dbo.ErrorEntry");
            // CreateTimeBalanceListWorkerTask has two constraints, one on Target_Id and one on its
            // shared Id. Both must be gone before WorkerTaskTarget and WorkerTask can be dropped
            // further down.
            DropForeignKey("dbo.CreateTimeBalanceListWorkerTask", "Target_Id", "dbo.WorkerTaskTarget");
            DropForeignKey("dbo.CreateTimeBalanceListWorkerTask", "Id", "dbo.WorkerTask");
            DropForeignKey("dbo.CannotCloseTimeAccountsErrorEntry", "Id", "dbo.ErrorEntry");
            DropForeignKey("dbo.VariableTimeAccountCorrection", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.UserTableViewConfig", "User_Id", "dbo.User");
            DropForeignKey("dbo.UserTableViewConfig", "SortStatus_Id", "dbo.TableSortStatus");
            // TableInformationConfiguration refers to four parent configuration tables through
            // separate nullable columns: the user view, the user print, the default view and the
            // default print. Each of those constraints has to be dropped before its parent table
            // is removed. Each one is dropped here, next to its own parent.
            DropForeignKey("dbo.TableInformationConfiguration", "UserTableViewConfiguration_Id", "dbo.UserTableViewConfig");
            DropForeignKey("dbo.UserTablePrintConfig", "User_Id", "dbo.User");
            DropForeignKey("dbo.UserTablePrintConfig", "SortStatus_Id", "dbo.TableSortStatus");
            DropForeignKey("dbo.TableInformationConfiguration", "UserTablePrintConfiguration_Id", "dbo.UserTablePrintConfig");
            DropForeignKey("dbo.UserTableConfig", "UserId", "dbo.User");
            DropForeignKey("dbo.UserSettings", "UserId", "dbo.User");
            // UserSetting hangs off UserSettings, and UserSettings hangs off User. Both links must
            // be cleared before either table goes.
            DropForeignKey("dbo.UserSetting", "UserSettingsId", "dbo.UserSettings");
            DropForeignKey("dbo.TimeBooking", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.TimeBalance", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.TimeAccountSettings", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.SystemDiagnosis", "UserId", "dbo.User");
            DropForeignKey("dbo.TestCase", "CategoryId", "dbo.Category");
            // The chain runs from TestCase to Category to SystemDiagnosis to User. All three links
            // are cleared here, so the tables can be dropped in any order later.
            DropForeignKey("dbo.Category", "SystemDiagnosisId", "dbo.SystemDiagnosis");
            DropForeignKey("dbo.StaffLeaveInformation", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.StaffGroupTypeHierarchyItem", "StaffGroupTypeId", "dbo.StaffGroupType");
            DropForeignKey("dbo.StaffGroupTypeHierarchyItem", "HierarchyId", "dbo.StaffGroupTypeHierarchy");
            DropForeignKey("dbo.StaffGroupStaffAssignment", "StaffGroupTypeId", "dbo.StaffGroupType");
            DropForeignKey("dbo.StaffGroupStaffAssignment", "StaffGroupId", "dbo.StaffGroup");
            DropForeignKey("dbo.StaffGroupStaffAssignment", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.StaffEntryOfWorkingTimeStatusBoard", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.StaffEntryOfWorkingTimeStatusBoard", "BoardId", "dbo.WorkingTimeStatusBoard");
            DropForeignKey("dbo.WorkingTimeStatusDashboard", "UserId", "dbo.User");
            DropForeignKey("dbo.WorkingTimeStatusBoard", "DashboardId", "dbo.WorkingTimeStatusDashboard");
            // StaffAbsenceForChangeHistory shares its Id with ChangeEntryForStaffAbsence. That
            // makes this a one-to-one link, and it must be removed before either table is dropped.
            DropForeignKey("dbo.StaffAbsenceForChangeHistory", "Id", "dbo.ChangeEntryForStaffAbsence");
            DropForeignKey("dbo.StaffAbsence", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.StaffAbsence", "CauseId", "dbo.AbsenceCause");
            DropForeignKey("dbo.HiddenIrregularitiesForIrregularityReport", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.GroupAbsenceForChangeHistory", "Id", "dbo.ChangeEntryForGroupAbsence");
            DropForeignKey("dbo.GroupAbsence", "StaffGroupId", "dbo.StaffGroup");
            DropForeignKey("dbo.GroupAbsence", "CauseId", "dbo.AbsenceCause");
            DropForeignKey("dbo.EvaluationParametersSettings", "GlobalEvaluationParametersId", "dbo.EvaluationParameters");
            DropForeignKey("dbo.EvaluationParameters", "PremiumRegulationId", "dbo.PremiumRegulation");
            DropForeignKey("dbo.WorkingDayTotalTimePremium", "PremiumRegulationId", "dbo.PremiumRegulation");
            DropForeignKey("dbo.WorkingDayTotalTimePremium", "DefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.WorkingDayTotalTimePremiumConfiguration", "WorkingDayTotalTimePremiumId", "dbo.WorkingDayTotalTimePremium");
            DropForeignKey("dbo.PeriodDependentPremium", "PremiumRegulationId", "dbo.PremiumRegulation");
            DropForeignKey("dbo.PeriodDependentPremium", "DefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.PeriodDependentPremiumConfiguration", "PeriodDependentPremiumId", "dbo.PeriodDependentPremium");
            DropForeignKey("dbo.OvertimePremium", "PremiumRegulationId", "dbo.PremiumRegulation");
            DropForeignKey("dbo.OvertimePremium", "DefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.OvertimePremiumConfiguration", "OvertimePremiumId", "dbo.OvertimePremium");
            DropForeignKey("dbo.HolidayPremium", "PremiumRegulationId", "dbo.PremiumRegulation");
            DropForeignKey("dbo.IndividualHolidayPremiumConfiguration", "HolidayPremiumId", "dbo.HolidayPremium");
            DropForeignKey("dbo.IndividualHolidayPremiumConfiguration", "HolidayDefinitionId", "dbo.HolidayDefinition");
            DropForeignKey("dbo.HolidayDateDefinition", "Id", "dbo.HolidayDefinition");
            DropForeignKey("dbo.HolidayPremium", "DefinitionId", "dbo.PremiumDefinition");
            DropForeignKey("dbo.FixedTimeAccountCorrection", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.BasicTimeBooking", "OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry_Id", "dbo.OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry");
            DropForeignKey("dbo.BasicStaff", "OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry_Id", "dbo.OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry");
            DropForeignKey("dbo.BasicStaff", "OutgoingStaffSyncWasNotSuccessfulErrorEntry_Id", "dbo.OutgoingStaffSyncWasNotSuccessfulErrorEntry");
            DropForeignKey("dbo.BasicStaff", "OutgoingLeaveSyncWasNotSuccessfulErrorEntry_Id", "dbo.OutgoingLeaveSyncWasNotSuccessfulErrorEntry");
            DropForeignKey("dbo.DefaultTableViewConfig", "SortStatus_Id", "dbo.TableSortStatus");
            DropForeignKey("dbo.TableInformationConfiguration", "DefaultTableViewConfiguration_Id", "dbo.DefaultTableViewConfig");
            DropForeignKey("dbo.DefaultTablePrintConfig", "SortStatus_Id", "dbo.TableSortStatus");
            // This is a composite foreign key over Key and SubKey, so the same two column names
            // must be given in the same order. Otherwise the generated constraint name will not
            // match the one that exists.
            DropForeignKey("dbo.TableSortStatus", new[] { "SortedInfoDescription_Key", "SortedInfoDescription_SubKey" }, "dbo.TableInfoDesc");
            DropForeignKey("dbo.TableInformationConfiguration", "DefaultTablePrintConfiguration_Id", "dbo.DefaultTablePrintConfig");
            DropForeignKey("dbo.TableInformationConfiguration", new[] { "InformationDescription_Key", "InformationDescription_SubKey" }, "dbo.TableInfoDesc");
            DropForeignKey("dbo.Widget", "Dashboard_Id", "dbo.Dashboard");
            DropForeignKey("dbo.WidgetConfig", "Widget_Id", "dbo.Widget");
            // WidgetConfig has a foreign key that points back at WidgetConfig itself. A
            // self-referencing key like this still counts as a reference and must be dropped
            // before the table.
            DropForeignKey("dbo.WidgetConfig", "WidgetConfiguration_Id", "dbo.WidgetConfig");
            DropForeignKey("dbo.Dashboard", "Structure_Id", "dbo.DashboardStructure");
            DropForeignKey("dbo.Dashboard", "Owner_Id_Fk", "dbo.User");
            DropForeignKey("dbo.DailyWorkScheduleTemplateWorkingTimePeriodConfiguration", "DailyWorkScheduleId", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", "DailyWorkScheduleTemplateId", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.TimeDependentBreak", "DailyWorkScheduleTemplate_Id", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.WorkingDayBreak", "DailyWorkScheduleTemplate_Id", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.FlexibleBreak", "DailyWorkScheduleTemplate_Id", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.FixedBreak", "DailyWorkScheduleTemplate_Id", "dbo.DailyWorkScheduleTemplate");
            DropForeignKey("dbo.UserDocument", "WorkerTaskId", "dbo.WorkerTask");
            DropForeignKey("dbo.WorkerTask", "OwnerId", "dbo.User");
            DropForeignKey("dbo.UserDocument", "CreatorId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForTimeBooking", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForTimeBooking", "OldTimeBookingId", "dbo.TimeBookingForChangeHistory");
            DropForeignKey("dbo.ChangeEntryForTimeBooking", "NewTimeBookingId", "dbo.TimeBookingForChangeHistory");
            DropForeignKey("dbo.ChangeEntryForStaffAbsence", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForStaffAbsence", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.ChangeEntryForGroupAbsence", "WhoId", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForGroupAbsence", "StaffGroupId", "dbo.StaffGroup");
            DropForeignKey("dbo.ChangeEntryForAbsenceCause", "WhoId", "dbo.User");
            DropForeignKey("dbo.UserConfiguration", "UserId", "dbo.User");
            // User and Staff refer to each other: User.Staff_Id points to Staff, and Staff.User_Id
            // points to User. Both constraints have to be removed before either of the two tables
            // can be dropped, whichever order the tables go in.
            DropForeignKey("dbo.User", "Staff_Id", "dbo.Staff");
            DropForeignKey("dbo.RoleUserAssignment", "UserId", "dbo.User");
            DropForeignKey("dbo.RoleUserAssignment", "RoleId", "dbo.Role");
            DropForeignKey("dbo.UserRightRole", "Role_Id", "dbo.Role");
            DropForeignKey("dbo.UserRightRole", "UserRight_Id", "dbo.UserRight");
            // AccessResourceRight shares its Id with RoleUserAssignment, so it is a subtype of the
            // assignment.
            DropForeignKey("dbo.AccessResourceRight", "Id", "dbo.RoleUserAssignment");
            DropForeignKey("dbo.StaffGroup", "SubstituteId", "dbo.Staff");
            DropForeignKey("dbo.StaffGroup", "StaffGroupTypeId", "dbo.StaffGroupType");
            DropForeignKey("dbo.StaffGroup", "LeadershipId", "dbo.Staff");
            DropForeignKey("dbo.StaffGroupHigherRanked", "StaffGroupId", "dbo.StaffGroup");
            // StaffGroupHigherRanked references StaffGroup twice, once as the higher-ranked group
            // and once as the lower-ranked one. Both keys must go.
            DropForeignKey("dbo.StaffGroupHigherRanked", "LowerRankedStaffGroupId", "dbo.StaffGroup");
            DropForeignKey("dbo.StaffGroupAccessResourceRight", "AccessResourceRight_Id", "dbo.AccessResourceRight");
            DropForeignKey("dbo.StaffGroupAccessResourceRight", "StaffGroup_Id", "dbo.StaffGroup");
            DropForeignKey("dbo.RememberMe", "User_Id", "dbo.User");
            DropForeignKey("dbo.Login", "User_Id", "dbo.User");
            DropForeignKey("dbo.HiddenObjectInConfigurationAnalysis", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.HiddenObjectInConfigurationAnalysis", "ContractId", "dbo.Contract");
            // WeekdaysWorkSchedule holds one DailyWorkSchedule column for each weekday, plus an Id
            // shared with WeeklyWorkSchedule. All eight of these constraints are cleared here.
            DropForeignKey("dbo.WeekdaysWorkSchedule", "Id", "dbo.WeeklyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "WednesdayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "TuesdayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "ThursdayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "SundayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "SaturdayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "MondayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WeekdaysWorkSchedule", "FridayWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.ValidityPeriodPerWeekday", "Id", "dbo.WeeklyWorkSchedule");
            DropForeignKey("dbo.DailyWorkScheduleWorkingTimePeriodConfiguration", "DailyWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.DailyWorkSchedule", "WeeklyWorkScheduleId", "dbo.WeeklyWorkSchedule");
            DropForeignKey("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", "DailyWorkScheduleId", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.TimeDependentBreak", "DailyWorkSchedule_Id", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.WorkingDayBreak", "DailyWorkSchedule_Id", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.FlexibleBreak", "DailyWorkSchedule_Id", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.FixedBreak", "DailyWorkSchedule_Id", "dbo.DailyWorkSchedule");
            DropForeignKey("dbo.Contract", "WeeklyWorkScheduleId", "dbo.WeeklyWorkSchedule");
            DropForeignKey("dbo.ContractEvaluationMonthTimeRangeDefinition", "ContractId", "dbo.Contract");
            DropForeignKey("dbo.ContractAssignment", "StaffId", "dbo.Staff");
            // This is the second half of the circular link between Staff and User. From here on,
            // neither table is referenced by the other.
            DropForeignKey("dbo.Staff", "User_Id", "dbo.User");
            DropForeignKey("dbo.StaffMasterData", "StaffId", "dbo.Staff");
            // CustomStaffMasterDataValue.StaffId is declared as a foreign key to both
            // StaffMasterData and Staff. These are two separate constraints on the same column,
            // and both must be dropped.
            DropForeignKey("dbo.CustomStaffMasterDataValue", "StaffId", "dbo.StaffMasterData");
            DropForeignKey("dbo.CustomStaffMasterDataValue", "StaffId", "dbo.Staff");
            DropForeignKey("dbo.CustomStaffMasterDataValue", "CustomStaffMasterDataDefinitionId", "dbo.CustomStaffMasterDataDefinition");
            DropForeignKey("dbo.LeaveEntitlementDefinitionMatrixEntry", "DefinitionId", "dbo.LeaveEntitlementDefinition");
            DropForeignKey("dbo.Staff", "LeaveEntitlementDefinitionId", "dbo.LeaveEntitlementDefinition");
            DropForeignKey("dbo.ContractAssignment", "ContractId", "dbo.Contract");
            DropForeignKey("dbo.HiddenObjectInConfigurationAnalysis", "UserId", "dbo.User");
            DropForeignKey("dbo.ErrorHistoryUserNotificationSettings", "UserId", "dbo.User");
            DropForeignKey("dbo.EmailStateForErrorCategory", "ErrorHistoryUserNotificationSettings_UserId", "dbo.ErrorHistoryUserNotificationSettings");
            DropForeignKey("dbo.Claim", "User_Id", "dbo.User");
            DropForeignKey("dbo.ChangeEntryForAbsenceCause", "OldAbsenceCauseId", "dbo.AbsenceCauseForChangeHistory");
            DropForeignKey("dbo.ChangeEntryForAbsenceCause", "NewAbsenceCauseId", "dbo.AbsenceCauseForChangeHistory");
            DropForeignKey("dbo.BasicStaff", "CannotCloseTimeAccountsErrorEntry_Id", "dbo.CannotCloseTimeAccountsErrorEntry");
            DropForeignKey("dbo.BookingTypeActivity", "BookingTypeConfiguration_Id", "dbo.BookingTypeConfiguration");
            // The indexes are dropped only after every foreign key is gone, because an index may
            // be backing a constraint. The names are given as column arrays, so EF works out the
            // default IX_ names from them.
            DropIndex("dbo.WorkingDayTotalTimePremiumDefinition", new[] { "Id" });
            DropIndex("dbo.TimeBookingsCouldNotBeImportedErrorEntry", new[] { "Id" });
            DropIndex("dbo.PeriodDependentPremiumDefinition", new[] { "Id" });
            DropIndex("dbo.OvertimePremiumDefinition", new[] { "Id" });
            DropIndex("dbo.OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry", new[] { "Id" });
            DropIndex("dbo.OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry", new[] { "Id" });
            DropIndex("dbo.OutgoingStaffSyncWasNotSuccessfulErrorEntry", new[] { "Id" });
            DropIndex("dbo.OutgoingLeaveSyncWasNotSuccessfulErrorEntry", new[] { "Id" });
            DropIndex("dbo.HolidayPremiumDefinition", new[] { "Id" });
            DropIndex("dbo.FullOutgoingSyncWasNotSuccessfulErrorEntry", new[] { "Id" });
            DropIndex("dbo.CreateTimeBalanceListWorkerTask", new[] { "Target_Id" });
            DropIndex("dbo.CreateTimeBalanceListWorkerTask", new[] { "Id" });
            DropIndex("dbo.CannotCloseTimeAccountsErrorEntry", new[] { "Id" });
            DropIndex("dbo.UserRightRole", new[] { "Role_Id" });
            DropIndex("dbo.UserRightRole", new[] { "UserRight_Id" });
            DropIndex("dbo.StaffGroupAccessResourceRight", new[] { "AccessResourceRight_Id" });
            DropIndex("dbo.StaffGroupAccessResourceRight", new[] { "StaffGroup_Id" });
            DropIndex("dbo.VariableTimeAccountCorrection", new[] { "StaffId" });
            DropIndex("dbo.UserTableViewConfig", new[] { "SortStatus_Id" });
            // This index is named explicitly as IX_UserTable instead of being derived from
            // columns. The same name is used on four configuration tables, which works because SQL
            // Server index names only have to be unique within a table.
            DropIndex("dbo.UserTableViewConfig", "IX_UserTable");
            DropIndex("dbo.UserTablePrintConfig", new[] { "SortStatus_Id" });
            DropIndex("dbo.UserTablePrintConfig", "IX_UserTable");
            DropIndex("dbo.UserTableConfig", new[] { "UserId" });
            DropIndex("dbo.UserSetting", new[] { "UserSettingsId" });
            DropIndex("dbo.UserSettings", new[] { "UserId" });
            DropIndex("dbo.TimeBooking", new[] { "RelevantTimestamp" });
            DropIndex("dbo.TimeBooking", new[] { "StaffId" });
            DropIndex("dbo.TimeBalance", new[] { "StaffId" });
            DropIndex("dbo.TimeAccountSettings", new[] { "StaffId" });
            DropIndex("dbo.TestCase", new[] { "CategoryId" });
            DropIndex("dbo.Category", new[] { "SystemDiagnosisId" });
            DropIndex("dbo.SystemDiagnosis", new[] { "UserId" });
            // This is a named composite index. Dropping it by name means the column list does not
            // need to be repeated here.
            DropIndex("dbo.StaffLeaveInformation", "IX_StaffIdAndYear");
            DropIndex("dbo.StaffGroupTypeHierarchyItem", "IX_HierarchyPosition");
            DropIndex("dbo.StaffGroupTypeHierarchyItem", new[] { "StaffGroupTypeId" });
            DropIndex("dbo.StaffGroupStaffAssignment", new[] { "StaffGroupTypeId" });
            DropIndex("dbo.StaffGroupStaffAssignment", new[] { "StaffGroupId" });
            DropIndex("dbo.StaffGroupStaffAssignment", new[] { "StaffId" });
            DropIndex("dbo.WorkingTimeStatusDashboard", new[] { "UserId" });
            DropIndex("dbo.WorkingTimeStatusBoard", new[] { "DashboardId" });
            DropIndex("dbo.StaffEntryOfWorkingTimeStatusBoard", new[] { "StaffId" });
            DropIndex("dbo.StaffEntryOfWorkingTimeStatusBoard", new[] { "BoardId" });
            DropIndex("dbo.StaffAbsenceForChangeHistory", new[] { "Id" });
            DropIndex("dbo.StaffAbsence", new[] { "CauseId" });
            DropIndex("dbo.StaffAbsence", new[] { "StaffId" });
            DropIndex("dbo.HiddenIrregularitiesForIrregularityReport", new[] { "StaffId" });
            DropIndex("dbo.GroupAbsenceForChangeHistory", new[] { "Id" });
            DropIndex("dbo.GroupAbsence", new[] { "CauseId" });
            DropIndex("dbo.GroupAbsence", new[] { "StaffGroupId" });
            DropIndex("dbo.EvaluationParametersSettings", new[] { "GlobalEvaluationParametersId" });
            DropIndex("dbo.EvaluationParametersSettings", new[] { "FirstDayOfValidityPeriod" });
            DropIndex("dbo.WorkingDayTotalTimePremiumConfiguration", new[] { "WorkingDayTotalTimePremiumId" });
            DropIndex("dbo.WorkingDayTotalTimePremium", new[] { "DefinitionId" });
            DropIndex("dbo.WorkingDayTotalTimePremium", new[] { "PremiumRegulationId" });
            DropIndex("dbo.PeriodDependentPremiumConfiguration", new[] { "PeriodDependentPremiumId" });
            DropIndex("dbo.PeriodDependentPremium", new[] { "DefinitionId" });
            DropIndex("dbo.PeriodDependentPremium", new[] { "PremiumRegulationId" });
            DropIndex("dbo.OvertimePremiumConfiguration", new[] { "OvertimePremiumId" });
            DropIndex("dbo.OvertimePremium", new[] { "DefinitionId" });
            DropIndex("dbo.OvertimePremium", new[] { "PremiumRegulationId" });
            DropIndex("dbo.HolidayDateDefinition", new[] { "Id" });
            DropIndex("dbo.IndividualHolidayPremiumConfiguration", new[] { "HolidayDefinitionId" });
            DropIndex("dbo.IndividualHolidayPremiumConfiguration", new[] { "HolidayPremiumId" });
            DropIndex("dbo.PremiumDefinition", new[] { "ShortName" });
            DropIndex("dbo.HolidayPremium", new[] { "DefinitionId" });
            DropIndex("dbo.HolidayPremium", new[] { "PremiumRegulationId" });
            DropIndex("dbo.PremiumRegulation", new[] { "Number" });
            DropIndex("dbo.EvaluationParameters", new[] { "PremiumRegulationId" });
            DropIndex("dbo.FixedTimeAccountCorrection", new[] { "StaffId" });
            DropIndex("dbo.DefaultTableViewConfig", new[] { "SortStatus_Id" });
            DropIndex("dbo.DefaultTableViewConfig", "IX_UserTable");
            // This is the composite index that matches the two-column foreign key to
            // TableInfoDesc. The column order must match the order used when the index was
            // created.
            DropIndex("dbo.TableSortStatus", new[] { "SortedInfoDescription_Key", "SortedInfoDescription_SubKey" });
            DropIndex("dbo.TableInformationConfiguration", new[] { "UserTableViewConfiguration_Id" });
            DropIndex("dbo.TableInformationConfiguration", new[] { "UserTablePrintConfiguration_Id" });
            DropIndex("dbo.TableInformationConfiguration", new[] { "DefaultTableViewConfiguration_Id" });
            DropIndex("dbo.TableInformationConfiguration", new[] { "DefaultTablePrintConfiguration_Id" });
            DropIndex("dbo.TableInformationConfiguration", new[] { "InformationDescription_Key", "InformationDescription_SubKey" });
            DropIndex("dbo.DefaultTablePrintConfig", new[] { "SortStatus_Id" });
            DropIndex("dbo.DefaultTablePrintConfig", "IX_UserTable");
            DropIndex("dbo.WidgetConfig", new[] { "Widget_Id" });
            DropIndex("dbo.WidgetConfig", new[] { "WidgetConfiguration_Id" });
            DropIndex("dbo.Widget", new[] { "Dashboard_Id" });
            DropIndex("dbo.Dashboard", new[] { "Structure_Id" });
            DropIndex("dbo.Dashboard", new[] { "Owner_Id_Fk" });
            DropIndex("dbo.DailyWorkScheduleTemplateWorkingTimePeriodConfiguration", new[] { "DailyWorkScheduleId" });
            DropIndex("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate", new[] { "DailyWorkScheduleTemplateId" });
            DropIndex("dbo.UserDocument", new[] { "CreatorId" });
            DropIndex("dbo.UserDocument", new[] { "WorkerTaskId" });
            DropIndex("dbo.WorkerTask", new[] { "OwnerId" });
            DropIndex("dbo.ChangeEntryForTimeBooking", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForTimeBooking", new[] { "NewTimeBookingId" });
            DropIndex("dbo.ChangeEntryForTimeBooking", new[] { "OldTimeBookingId" });
            DropIndex("dbo.ChangeEntryForStaffAbsence", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForStaffAbsence", new[] { "StaffId" });
            DropIndex("dbo.ChangeEntryForGroupAbsence", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForGroupAbsence", new[] { "StaffGroupId" });
            DropIndex("dbo.UserConfiguration", new[] { "UserId" });
            DropIndex("dbo.UserRight", new[] { "UserRightType" });
            DropIndex("dbo.StaffGroupHigherRanked", new[] { "LowerRankedStaffGroupId" });
            DropIndex("dbo.StaffGroupHigherRanked", new[] { "StaffGroupId" });
            DropIndex("dbo.StaffGroup", new[] { "SubstituteId" });
            DropIndex("dbo.StaffGroup", new[] { "LeadershipId" });
            DropIndex("dbo.StaffGroup", new[] { "StaffGroupTypeId" });
            DropIndex("dbo.AccessResourceRight", new[] { "Id" });
            DropIndex("dbo.RoleUserAssignment", new[] { "RoleId" });
            DropIndex("dbo.RoleUserAssignment", new[] { "UserId" });
            DropIndex("dbo.RememberMe", new[] { "User_Id" });
            DropIndex("dbo.Login", new[] { "User_Id" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "SundayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "SaturdayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "FridayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "ThursdayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "WednesdayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "TuesdayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "MondayWorkScheduleId" });
            DropIndex("dbo.WeekdaysWorkSchedule", new[] { "Id" });
            DropIndex("dbo.ValidityPeriodPerWeekday", new[] { "Id" });
            DropIndex("dbo.DailyWorkScheduleWorkingTimePeriodConfiguration", new[] { "DailyWorkScheduleId" });
            DropIndex("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule", new[] { "DailyWorkScheduleId" });
            DropIndex("dbo.TimeDependentBreak", new[] { "DailyWorkScheduleTemplate_Id" });
            DropIndex("dbo.TimeDependentBreak", new[] { "DailyWorkSchedule_Id" });
            DropIndex("dbo.WorkingDayBreak", new[] { "DailyWorkScheduleTemplate_Id" });
            DropIndex("dbo.WorkingDayBreak", new[] { "DailyWorkSchedule_Id" });
            DropIndex("dbo.FlexibleBreak", new[] { "DailyWorkScheduleTemplate_Id" });
            DropIndex("dbo.FlexibleBreak", new[] { "DailyWorkSchedule_Id" });
            DropIndex("dbo.FixedBreak", new[] { "DailyWorkScheduleTemplate_Id" });
            DropIndex("dbo.FixedBreak", new[] { "DailyWorkSchedule_Id" });
            DropIndex("dbo.DailyWorkSchedule", new[] { "WeeklyWorkScheduleId" });
            DropIndex("dbo.WeeklyWorkSchedule", new[] { "Number" });
            DropIndex("dbo.ContractEvaluationMonthTimeRangeDefinition", new[] { "ContractId" });
            DropIndex("dbo.CustomStaffMasterDataDefinition", new[] { "Name" });
            DropIndex("dbo.CustomStaffMasterDataValue", new[] { "CustomStaffMasterDataDefinitionId" });
            DropIndex("dbo.CustomStaffMasterDataValue", new[] { "StaffId" });
            DropIndex("dbo.StaffMasterData", new[] { "StaffId" });
            DropIndex("dbo.LeaveEntitlementDefinitionMatrixEntry", new[] { "DefinitionId" });
            DropIndex("dbo.Staff", new[] { "LeaveEntitlementDefinitionId" });
            DropIndex("dbo.Staff", new[] { "User_Id" });
            DropIndex("dbo.Staff", new[] { "StaffNumber" });
            DropIndex("dbo.ContractAssignment", new[] { "ContractId" });
            DropIndex("dbo.ContractAssignment", new[] { "StaffId" });
            DropIndex("dbo.Contract", new[] { "WeeklyWorkScheduleId" });
            DropIndex("dbo.Contract", new[] { "Number" });
            DropIndex("dbo.HiddenObjectInConfigurationAnalysis", new[] { "StaffId" });
            DropIndex("dbo.HiddenObjectInConfigurationAnalysis", new[] { "ContractId" });
            DropIndex("dbo.HiddenObjectInConfigurationAnalysis", new[] { "UserId" });
            DropIndex("dbo.EmailStateForErrorCategory", new[] { "ErrorHistoryUserNotificationSettings_UserId" });
            DropIndex("dbo.ErrorHistoryUserNotificationSettings", new[] { "UserId" });
            DropIndex("dbo.Claim", new[] { "User_Id" });
            DropIndex("dbo.User", new[] { "Staff_Id" });
            DropIndex("dbo.User", new[] { "UserName" });
            DropIndex("dbo.ChangeEntryForAbsenceCause", new[] { "WhoId" });
            DropIndex("dbo.ChangeEntryForAbsenceCause", new[] { "NewAbsenceCauseId" });
            DropIndex("dbo.ChangeEntryForAbsenceCause", new[] { "OldAbsenceCauseId" });
            DropIndex("dbo.BookingTypeActivity", new[] { "BookingTypeConfiguration_Id" });
            DropIndex("dbo.BasicTimeBooking", new[] { "OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry_Id" });
            DropIndex("dbo.BasicStaff", new[] { "OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry_Id" });
            DropIndex("dbo.BasicStaff", new[] { "OutgoingStaffSyncWasNotSuccessfulErrorEntry_Id" });
            DropIndex("dbo.BasicStaff", new[] { "OutgoingLeaveSyncWasNotSuccessfulErrorEntry_Id" });
            DropIndex("dbo.BasicStaff", new[] { "CannotCloseTimeAccountsErrorEntry_Id" });
            // By this point no foreign key is left, so the table order no longer matters for
            // constraints. Even so, derived tables are dropped before their base tables.
            DropTable("dbo.WorkingDayTotalTimePremiumDefinition");
            DropTable("dbo.TimeBookingsCouldNotBeImportedErrorEntry");
            DropTable("dbo.PeriodDependentPremiumDefinition");
            DropTable("dbo.OvertimePremiumDefinition");
            DropTable("dbo.OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry");
            DropTable("dbo.OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry");
            DropTable("dbo.OutgoingStaffSyncWasNotSuccessfulErrorEntry");
            DropTable("dbo.OutgoingLeaveSyncWasNotSuccessfulErrorEntry");
            DropTable("dbo.HolidayPremiumDefinition");
            DropTable("dbo.FullOutgoingSyncWasNotSuccessfulErrorEntry");
            DropTable("dbo.CreateTimeBalanceListWorkerTask");
            DropTable("dbo.CannotCloseTimeAccountsErrorEntry");
            DropTable("dbo.UserRightRole");
            DropTable("dbo.StaffGroupAccessResourceRight");
            DropTable("dbo.VariableTimeAccountCorrection");
            DropTable("dbo.UserTableViewConfig");
            DropTable("dbo.UserTablePrintConfig");
            DropTable("dbo.UserTableConfig");
            DropTable("dbo.UserSetting");
            DropTable("dbo.UserSettings");
            // Some tables, such as this one, have no foreign keys or indexes in the first two
            // phases. They are only dropped here.
            DropTable("dbo.TroublePlus6Booking");
            DropTable("dbo.TimeBooking");
            DropTable("dbo.TimeBalance");
            DropTable("dbo.TimeAccountSettings");
            DropTable("dbo.TestCase");
            DropTable("dbo.Category");
            DropTable("dbo.SystemDiagnosis");
            DropTable("dbo.StaffLeaveInformation");
            DropTable("dbo.StaffGroupTypeHierarchyItem");
            DropTable("dbo.StaffGroupTypeHierarchy");
            DropTable("dbo.StaffGroupStaffAssignment");
            DropTable("dbo.WorkingTimeStatusDashboard");
            DropTable("dbo.WorkingTimeStatusBoard");
            DropTable("dbo.StaffEntryOfWorkingTimeStatusBoard");
            DropTable("dbo.StaffAbsenceForChangeHistory");
            DropTable("dbo.StaffAbsence");
            DropTable("dbo.Configuration");
            DropTable("dbo.MainLicense");
            DropTable("dbo.DistributionModuleLicense");
            DropTable("dbo.HiddenIrregularitiesForIrregularityReport");
            DropTable("dbo.GroupAbsenceForChangeHistory");
            DropTable("dbo.GroupAbsence");
            DropTable("dbo.EvaluationParametersSettings");
            DropTable("dbo.WorkingDayTotalTimePremiumConfiguration");
            DropTable("dbo.WorkingDayTotalTimePremium");
            DropTable("dbo.PeriodDependentPremiumConfiguration");
            DropTable("dbo.PeriodDependentPremium");
            DropTable("dbo.OvertimePremiumConfiguration");
            DropTable("dbo.OvertimePremium");
            DropTable("dbo.HolidayDateDefinition");
            DropTable("dbo.HolidayDefinition");
            DropTable("dbo.IndividualHolidayPremiumConfiguration");
            DropTable("dbo.PremiumDefinition");
            DropTable("dbo.HolidayPremium");
            DropTable("dbo.PremiumRegulation");
            DropTable("dbo.EvaluationParameters");
            DropTable("dbo.FixedTimeAccountCorrection");
            DropTable("dbo.DefaultTableViewConfig");
            DropTable("dbo.TableSortStatus");
            DropTable("dbo.TableInfoDesc");
            DropTable("dbo.TableInformationConfiguration");
            DropTable("dbo.DefaultTablePrintConfig");
            DropTable("dbo.WidgetConfig");
            DropTable("dbo.Widget");
            DropTable("dbo.DashboardStructure");
            DropTable("dbo.Dashboard");
            DropTable("dbo.DailyWorkScheduleTemplateWorkingTimePeriodConfiguration");
            DropTable("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkScheduleTemplate");
            DropTable("dbo.DailyWorkScheduleTemplate");
            DropTable("dbo.UserDocument");
            DropTable("dbo.WorkerTaskTarget");
            DropTable("dbo.WorkerTask");
            DropTable("dbo.TimeBookingForChangeHistory");
            DropTable("dbo.ChangeEntryForTimeBooking");
            DropTable("dbo.ChangeEntryForStaffAbsence");
            DropTable("dbo.ChangeEntryForGroupAbsence");
            DropTable("dbo.UserConfiguration");
            DropTable("dbo.UserRight");
            DropTable("dbo.Role");
            DropTable("dbo.StaffGroupType");
            DropTable("dbo.StaffGroupHigherRanked");
            DropTable("dbo.StaffGroup");
            DropTable("dbo.AccessResourceRight");
            DropTable("dbo.RoleUserAssignment");
            DropTable("dbo.RememberMe");
            DropTable("dbo.Login");
            DropTable("dbo.WeekdaysWorkSchedule");
            DropTable("dbo.ValidityPeriodPerWeekday");
            DropTable("dbo.DailyWorkScheduleWorkingTimePeriodConfiguration");
            DropTable("dbo.WorkingTimePeriodViolationSettingsOfDailyWorkSchedule");
            DropTable("dbo.TimeDependentBreak");
            DropTable("dbo.WorkingDayBreak");
            DropTable("dbo.FlexibleBreak");
            DropTable("dbo.FixedBreak");
            DropTable("dbo.DailyWorkSchedule");
            DropTable("dbo.WeeklyWorkSchedule");
            DropTable("dbo.ContractEvaluationMonthTimeRangeDefinition");
            DropTable("dbo.CustomStaffMasterDataDefinition");
            DropTable("dbo.CustomStaffMasterDataValue");
            DropTable("dbo.StaffMasterData");
            DropTable("dbo.LeaveEntitlementDefinitionMatrixEntry");
            DropTable("dbo.LeaveEntitlementDefinition");
            DropTable("dbo.Staff");
            DropTable("dbo.ContractAssignment");
            DropTable("dbo.Contract");
            DropTable("dbo.HiddenObjectInConfigurationAnalysis");
            DropTable("dbo.EmailStateForErrorCategory");
            DropTable("dbo.ErrorHistoryUserNotificationSettings");
            DropTable("dbo.Claim");
            // User is dropped only after every table that referenced it has lost its constraint,
            // including Dashboard's Owner_Id_Fk and the WhoId columns of the change entries.
            DropTable("dbo.User");
            DropTable("dbo.ChangeEntryForAbsenceCause");
            // ErrorEntry is the shared-Id base for all the error subtypes dropped at the start. It
            // can only be removed after them.
            DropTable("dbo.ErrorEntry");
            DropTable("dbo.BookingTypeConfiguration");
            DropTable("dbo.BookingTypeActivity");
            DropTable("dbo.BasicTimeBooking");
            DropTable("dbo.BasicStaff");
            DropTable("dbo.Activation");
            DropTable("dbo.AbsenceCauseForChangeHistory");
            DropTable("dbo.AbsenceCause");
        }
    }
}
