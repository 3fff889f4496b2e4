/*
 * Gives each configurable table of the distribution modules a fixed number, grouped in blocks of
 * one thousand per module: evaluation 1001 to 1003, staff grouping 2001 to 2008, payroll system
 * export 3001 to 3009, workflow 4001 to 4004 and shift 5001 to 5011.
 */
namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// The configurable tables of the distribution modules; a module's table type to type converter names the binding model
	/// of a table's rows.
	/// </summary>
	public enum TableTypeWebApi
	{
		// Evaluation module
		Credited_Time_Overview = 1001,
		/// <summary>
		/// Every member has an explicit number, so reordering or renaming members keeps the
		/// numbers. A new table takes the next free number in its module's block.
		/// </summary>
		Time_Account_Trend = 1002,
		Working_Day_Overview = 1003,

		// Staff grouping module
		GetDetailedStaffGroup = 2001,
		GetStaffGroupWithoutSensibleInformation = 2002,
		GetStaffGroupType = 2003,
		GetStaffGroupTypeHierarchy = 2004,
		GetStaffGroupTypeWithHierarchy = 2005,
		GetGroupAbsence = 2006,
		ChangeOfGroupAbsence = 2007,
		GetGroupMandatoryOvertime = 2008,

		// Payroll system export module
		PayrollSystemExportWageTypeList = 3001,
		PayrollSystemExportWageTypeSelectedId = 3002,
		PayrollSystemExportExportDefinitionsOfPayrollSystemList = 3003,
		PayrollSystemExportExportDefinitionSelectedId = 3004,
		PayrollSystemExportWageTypesOfMonthlyCapturingDefinitionList = 3005,
		PayrollSystemExportWageTypesNotInMonthlyCapturingDefinitionList = 3006,
		/// <summary>
		/// Three lists of the same kind, told apart only by the export target named in the member.
		/// </summary>
		PayrollSystemExportDalugStaffWithDeviantStaffNumberList = 3007,
		PayrollSystemExportLexwareStaffWithDeviantStaffNumberList = 3008,
		PayrollSystemExportLodasStaffWithDeviantStaffNumberList = 3009,

		// Workflow module
		Workflow = 4001,
		WorkflowTask = 4002,
		WorkflowOfCurrentUser = 4003,
		CustomAbsenceWorkflowType = 4004,

		// Shift module
		TBLME_SCHEDULE_SHIFT_SCHEDULES = 5001,
		TBLME_SCHEDULE_GET_DAILY_WORK_SCHEDULES_OVERVIEW_OF_SHIFT_SCHEDULE = 5002,
		TBLME_SCHEDULE_GET_DAILY_SHIFT_SCHEDULES_OVERVIEW_OF_SHIFT_SCHEDULE = 5003,
		TBLME_SCHEDULE_GET_DAILY_SHIFT_SCHEDULES_OVERVIEW_OF_SHIFT_GROUP = 5004,
		TBLME_SCHEDULE_GET_DAILY_SHIFT_SCHEDULES_OVERVIEW_OF_SHIFT_SEQUENCE_DEFINITION = 5005,
		TBLME_SCHEDULE_GET_DAILY_SHIFT_SCHEDULES_OVERVIEW_OF_SEQUENCE_PROGRAM = 5006,
		TBLME_SCHEDULE_GET_SHIFT_GROUPS_OF_SHIFT_SEQUENCE_DEFINITION = 5007,
		TBLME_SCHEDULE_GET_SELECTABLE_SHIFT_GROUPS_OF_SHIFT_SEQUENCE_DEFINITION = 5008,
		TBLME_SCHEDULE_GET_SHIFT_SEQUENCE_DEFINITIONS_OF_SHIFT_GROUP = 5009,
		TBLME_SCHEDULE_GET_CONTRACTS_ASSIGNED_TO_SHIFT_SCHEDULE = 5010,
		/// <summary>
		/// This is the last member of the shift block, so a further shift table would follow it as
		/// 5012.
		/// </summary>
		TBLME_SCHEDULE_GET_STAFF_ASSIGNED_TO_SHIFT_SCHEDULE_VIA_CONTRACT = 5011
	}
}
