/*
 * Extends the Dalug definition view with its monthly capturing wage types, while the base
 * constructors fill Id, Number and Description.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Dalug
{
    /// <summary>
    /// A Dalug export definition with the wage types it captures monthly.
    /// </summary>
    [DataContract]
    public class DetailedDalugExportDefinitionBindingModel : GetDalugExportDefinitionBindingModel
    {
        public DetailedDalugExportDefinitionBindingModel()
        {
        }

        public DetailedDalugExportDefinitionBindingModel(DalugExportDefinitionDto exportDefinition)
            : base(exportDefinition)
        {
            // Null-safe on both levels: a null DTO, or one without a monthly capturing definition,
            // leaves MonthlyCapturingDefinition null. This keeps the non-null precondition of that
            // constructor.
            MonthlyCapturingDefinition = exportDefinition?.MonthlyCapturingDefinition != null
                ? new DalugMonthlyCapturingDefinitionBindingModel(exportDefinition.MonthlyCapturingDefinition)
                : null;
        }

        [DataMember(Name = nameof(MonthlyCapturingDefinition))]
        public DalugMonthlyCapturingDefinitionBindingModel MonthlyCapturingDefinition { get; set; }
    }
}
