/*
 * Receives the edited name, external id and optional calculation of a Lodas wage type. It carries
 * neither the wage type id nor a conversion method, so both are left to the code that handles the
 * request.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lodas
{
    [DataContract]
    public class EditLodasWageTypeBindingModel
    {
        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(ExternalId))]
        public int ExternalId { get; set; }

        /// <summary>
        /// Null keeps the stored calculation.
        /// </summary>
        [DataMember(Name = nameof(Calculation))]
        public CreateCalculationBindingModel Calculation { get; set; }
    }
}
