using System;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result
{
    /// <summary>
    /// The outcome of a finished export run; the file is null when none was generated.
    /// </summary>
    public class ExportResultDto
    {
        public PayrollSystemType PayrollSystemType { get; set; }
        public ExportValidityType Validity { get; set; }
        public UserDocumentDto ExportFile { get; set; }
        public DateTimeOffset FinishDate { get; set; }
    }
}
