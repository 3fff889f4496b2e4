/*
 * Receives the name, kind and external id of a new Dalug wage type and converts them into a
 * CreateDalugWageTypeDto. A calculation is not part of creation.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Dalug
{
    [DataContract]
    public class CreateDalugWageTypeBindingModel
    {
        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(Kind))]
        public WageTypeKindWebApi Kind { get; set; }

        [DataMember(Name = nameof(ExternalId))]
        public int ExternalId { get; set; }

        public CreateDalugWageTypeDto ToCreateDalugWageTypeDto()
        {
            // Kind goes through ConvertWageTypeKindWebApi, which throws
            // ArgumentOutOfRangeException for any kind other than Day or TimeSpan.
            return new CreateDalugWageTypeDto
            {
                Name = Name,
                Kind = Kind.ConvertWageTypeKindWebApi(),
                ExternalId = ExternalId
            };
        }
    }
}
