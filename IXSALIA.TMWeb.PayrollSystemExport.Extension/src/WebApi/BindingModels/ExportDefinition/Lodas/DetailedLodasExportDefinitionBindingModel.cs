/*
 * Extends the Lodas definition view with its monthly capturing wage types, while the base
 * constructors fill Id, Number and Description.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lodas
{
    /// <summary>
    /// A Lodas export definition with the wage types it captures monthly.
    /// </summary>
    [DataContract]
    public class DetailedLodasExportDefinitionBindingModel : GetLodasExportDefinitionBindingModel
    {
        public DetailedLodasExportDefinitionBindingModel()
        {
        }

        public DetailedLodasExportDefinitionBindingModel(LodasExportDefinitionDto exportDefinition)
            : base(exportDefinition)
        {
            // A null DTO, or one without a monthly capturing definition, leaves
            // MonthlyCapturingDefinition null. This keeps the non-null precondition of the nested
            // constructor.
            MonthlyCapturingDefinition = exportDefinition?.MonthlyCapturingDefinition != null
                ? new LodasMonthlyCapturingDefinitionBindingModel(exportDefinition.MonthlyCapturingDefinition)
                : null;
        }

        [DataMember(Name = nameof(MonthlyCapturingDefinition))]
        public LodasMonthlyCapturingDefinitionBindingModel MonthlyCapturingDefinition { get; set; }
    }
}
