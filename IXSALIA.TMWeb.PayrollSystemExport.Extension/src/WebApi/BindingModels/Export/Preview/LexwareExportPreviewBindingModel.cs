/*
 * Response shape of a Lexware export preview, built the same way as the Dalug and Lodas previews.
 * Only the wage type and export definition lists use Lexware types, while validity, calendar month
 * and the evaluated staff entries use shared types.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lexware;
using IXSALIA.TMWeb.TMWebApi.BindingModels;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Preview
{
    /// <summary>
    /// Preview of a Lexware export: its validity, wage types, export definitions and staff.
    /// </summary>
    [DataContract]
    public class LexwareExportPreviewBindingModel
    {
        /// <summary>
        /// Every member's wire name is its property name through nameof, so renaming a property
        /// changes the JSON the client reads.
        /// </summary>
        [DataMember(Name = nameof(Validity))]
        public ExportValidityTypeWebApi Validity { get; set; }

        [DataMember(Name = nameof(CalendarMonth))]
        public CalendarMonthBindingModel CalendarMonth { get; set; }

        [DataMember(Name = nameof(WageTypes))]
        public IEnumerable<DetailedLexwareWageTypeBindingModel> WageTypes { get; set; }

        /// <summary>
        /// Listed with the Get type, so each entry holds only Id, Number and Description and no
        /// monthly capturing wage types.
        /// </summary>
        [DataMember(Name = nameof(ExportDefinitions))]
        public IEnumerable<GetLexwareExportDefinitionBindingModel> ExportDefinitions { get; set; }

        [DataMember(Name = nameof(EvaluatedStaff))]
        public IEnumerable<StaffEvaluationOfExportPreviewBindingModel> EvaluatedStaff { get; set; }
    }
}
