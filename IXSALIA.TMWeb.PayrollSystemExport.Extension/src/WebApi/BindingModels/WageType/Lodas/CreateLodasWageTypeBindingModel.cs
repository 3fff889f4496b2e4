/*
 * Receives the name, kind and external id of a new Lodas wage type. Unlike the Dalug and Lexware
 * create models, it has no conversion method of its own.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lodas
{
    [DataContract]
    public class CreateLodasWageTypeBindingModel
    {
        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(Kind))]
        public WageTypeKindWebApi Kind { get; set; }

        [DataMember(Name = nameof(ExternalId))]
        public int ExternalId { get; set; }
    }
}
