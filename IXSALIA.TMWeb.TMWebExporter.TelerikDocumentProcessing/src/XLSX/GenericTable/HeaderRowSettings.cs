namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX.GenericTable
{
    public class HeaderRowSettings
    {
        public bool IsWrapped { get; set; }

        /// <summary>
        /// Row height in device independent pixels; null keeps the default height.
        /// </summary>
        public double? Height { get; set; }
    }
}
