/*
 * Extends the Lodas wage type read model with whether the wage type is assigned to any export
 * definition. The base constructor fills the common fields.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lodas
{
    [DataContract]
    public class DetailedLodasWageTypeBindingModel : GetLodasWageTypeBindingModel
    {
        public DetailedLodasWageTypeBindingModel()
        {
        }

        public DetailedLodasWageTypeBindingModel(DetailedLodasWageTypeDto wageType)
            : base(wageType)
        {
            // A null wageType leaves the base fields at their defaults and reports false here.
            IsAssignedToAnyExportDefinition = wageType?.IsAssignedToAnyExportDefinition ?? false;
        }

        [DataMember(Name = nameof(IsAssignedToAnyExportDefinition))]
        public bool IsAssignedToAnyExportDefinition { get; set; }
    }
}
