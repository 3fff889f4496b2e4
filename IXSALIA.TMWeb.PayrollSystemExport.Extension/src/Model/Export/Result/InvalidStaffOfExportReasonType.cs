namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result
{
    /// <summary>
    ///     The reason type why staff wasn't exported.
    /// </summary>
    public enum InvalidStaffOfExportReasonType
    {
        /// <summary>
        /// No export definition was assigned.
        /// </summary>
        ContractWithoutExportDefinitionAssigned = 2,

        /// <summary>
        /// No work schedule was available.
        /// </summary>
        WorkScheduleForContractIsNotAvailable = 3
    }
}
