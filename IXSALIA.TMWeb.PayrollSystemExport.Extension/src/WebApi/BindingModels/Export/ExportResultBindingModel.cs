/*
 * Converts a finished export's result to the web shape.
 * PayrollSystemExportDistributionModuleEnumMapping maps the payroll system type and the validity
 * to their web enums. The export file is reduced to its id, and the finish date is copied.
 */
using System;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Result;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export
{
    [DataContract]
    public class ExportResultBindingModel
    {
        public ExportResultBindingModel()
        {
        }

        /// <summary>
        /// exportResult must not be null, but its ExportFile may be null.
        /// ExportStateChangedBindingModel calls this constructor only when the event's result is
        /// not null.
        /// </summary>
        public ExportResultBindingModel(ExportResultDto exportResult)
        {
            PayrollSystemType = PayrollSystemExportDistributionModuleEnumMapping.ConvertPayrollSystemType(exportResult.PayrollSystemType);
            Validity = PayrollSystemExportDistributionModuleEnumMapping.ConvertExportValidityType(exportResult.Validity);
            ExportFileId = exportResult.ExportFile?.Id;
            FinishDate = exportResult.FinishDate;
        }

        [DataMember(Name = nameof(PayrollSystemType))]
        public PayrollSystemTypeWebApi PayrollSystemType { get; set; }

        [DataMember(Name = nameof(Validity))]
        public ExportValidityTypeWebApi Validity { get; set; }

        /// <summary>
        /// Id of the user document holding the export file; null when none was generated.
        /// </summary>
        [DataMember(Name = nameof(ExportFileId))]
        public long? ExportFileId { get; set; }

        [DataMember(Name = nameof(FinishDate))]
        public DateTimeOffset FinishDate { get; set; }
    }
}
