namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result
{
    /// <summary>
    ///     The validity of a payroll system export.
    /// </summary>
    public enum ExportValidityType
    {
        /// <summary>
        ///     The export completed successfully.
        /// </summary>
        Successful = 1,

        /// <summary>
        ///     The export completed successfully but at least one entry was invalid and hence not exported.
        /// </summary>
        PartiallySuccessful = 2,

        /// <summary>
        ///     The export failed.
        /// </summary>
        Failed = 3,

        /// <summary>
        ///     The export was cancelled.
        /// </summary>
        Cancelled = 4,

        /// <summary>
        ///     The export ignored all selected staff.
        /// </summary>
        AllStaffIgnored = 5
    }
}
