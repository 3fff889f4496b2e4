namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Result
{
    /// <summary>
    ///     The export validity type for WebApi.
    /// </summary>
    public enum ExportValidityTypeWebApi
    {
        /// <summary>
        /// The export completed successfully.
        /// </summary>
        Successful = 1,

        /// <summary>
        /// The export completed successfully, but one or more entries exported were invalid.
        /// </summary>
        PartiallySuccessful = 2,

        /// <summary>
        /// The export failed.
        /// </summary>
        Failed = 3,

        /// <summary>
        /// The export was cancelled.
        /// </summary>
        Cancelled = 4,

        /// <summary>
        /// The export ignored all selected staff.
        /// </summary>
        AllStaffIgnored = 5
    }
}
