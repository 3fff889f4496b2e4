namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters
{
    /// <summary>
    ///     The available staff selections for exports.
    /// </summary>
    public enum ExportStaffSelectionType
    {
        /// <summary>
        /// All staff.
        /// </summary>
        AllStaff = 0,

        /// <summary>
        /// Single staff.
        /// </summary>
        SingleStaff = 1,

        /// <summary>
        /// A staff group.
        /// </summary>
        StaffOfStaffGroup = 2
    }
}
