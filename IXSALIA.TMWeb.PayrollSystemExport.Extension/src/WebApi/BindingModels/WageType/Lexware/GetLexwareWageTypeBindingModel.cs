/*
 * Builds the Web API view of a Lexware wage type from its DTO. It copies id, name, external id and
 * the calculation flag and maps the kind.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lexware
{
    [DataContract]
    public class GetLexwareWageTypeBindingModel : GetWageTypeBindingModel<int>
    {
        public GetLexwareWageTypeBindingModel()
        {
        }

        public GetLexwareWageTypeBindingModel(LexwareWageTypeDto wageType)
        {
            // A null DTO yields a model with default values instead of throwing.
            if (wageType == null)
            {
                return;
            }

            Id = wageType.Id;
            Name = wageType.Name;
            // Throws ArgumentOutOfRangeException for any kind other than Day or TimeSpan.
            Kind = wageType.Kind.ConvertWageTypeKind();
            ExternalId = wageType.ExternalId;
            IsCalculationDefined = wageType.IsCalculationDefined;
        }
    }
}
