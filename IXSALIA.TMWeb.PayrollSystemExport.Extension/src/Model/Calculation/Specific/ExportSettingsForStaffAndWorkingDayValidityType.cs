namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific
{
    /// <summary>
    ///     The validity for staff and working day.
    /// </summary>
    public enum ExportSettingsForStaffAndWorkingDayValidityType
    {
        /// <summary>
        ///     The export settings are valid.
        /// </summary>
        Valid = 1,

        /// <summary>
        ///     No contract is assigned.
        /// </summary>
        NoAssignedContract = 100,

        /// <summary>
        /// A contract without an export definition assigned.
        /// </summary>
        ContractWithoutExportDefinitionAssigned = 101,

        /// <summary>
        /// The staff has no assigned shift group even though the contract needs one.
        /// </summary>
        NoAssignedShiftGroupForShiftSchedule = 102,

        /// <summary>
        /// The staff has an invalid shift group assigned.
        /// </summary>
        InvalidAssignedShiftGroupForShiftSchedule = 103,

        /// <summary>
        /// The staff has no shift worker.
        /// </summary>
        NoShiftWorker = 104,

        /// <summary>
        ///     The validity type "contract without export definition assigned", but the staff should be exported anyway.
        /// </summary>
        ContractWithoutExportDefinitionAssignedButShouldExport = 200,

        /// <summary>
        ///     The working day isn't ready to submit to payroll as its WorkSchedule is not available.
        /// </summary>
        WorkScheduleForContractIsNotAvailable = 201
    }
}
