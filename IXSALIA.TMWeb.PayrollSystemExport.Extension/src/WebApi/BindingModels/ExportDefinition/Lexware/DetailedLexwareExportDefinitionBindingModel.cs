/*
 * Extends the Lexware definition view with the wage types it captures monthly, while the base
 * constructors fill Id, Number and Description.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lexware
{
    /// <summary>
    /// A Lexware export definition with the wage types it captures monthly.
    /// </summary>
    [DataContract]
    public class DetailedLexwareExportDefinitionBindingModel : GetLexwareExportDefinitionBindingModel
    {
        public DetailedLexwareExportDefinitionBindingModel()
        {
        }

        public DetailedLexwareExportDefinitionBindingModel(LexwareExportDefinitionDto exportDefinition)
            : base(exportDefinition)
        {
            // Both a null DTO and a DTO without a monthly capturing definition give a null
            // MonthlyCapturingDefinition. The nested constructor is therefore only reached with a
            // non-null argument.
            MonthlyCapturingDefinition = exportDefinition?.MonthlyCapturingDefinition != null
                ? new LexwareMonthlyCapturingDefinitionBindingModel(exportDefinition.MonthlyCapturingDefinition)
                : null;
        }

        [DataMember(Name = nameof(MonthlyCapturingDefinition))]
        public LexwareMonthlyCapturingDefinitionBindingModel MonthlyCapturingDefinition { get; set; }
    }
}
