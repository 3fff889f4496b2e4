namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Result
{
    /// <summary>
    ///     The reason type why staff wasn't exported for WebApi.
    /// </summary>
    public enum InvalidStaffOfExportReasonTypeWebApi
    {
        /// <summary>
        /// A contract without an export definition.
        /// </summary>
        ContractWithoutExportDefinitionAssigned = 2,

        /// <summary>
        /// The WorkSchedule for the contract is not available.
        /// </summary>
        WorkScheduleForContractIsNotAvailable = 3
    }
}
