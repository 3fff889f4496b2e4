namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters
{
    /// <summary>
    /// Which staff an export covers; the id matching <see cref="SelectionType"/> is set.
    /// </summary>
    public class ExportStartParametersStaffSelectionDto
    {
        public ExportStaffSelectionType SelectionType { get; set; }
        public long? StaffId { get; set; }
        public long? StaffGroupId { get; set; }
    }
}
