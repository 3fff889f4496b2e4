/*
 * Receives the name, kind and external id of a new Lexware wage type and converts them into a
 * CreateLexwareWageTypeDto. A calculation is not part of creation.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lexware
{
    [DataContract]
    public class CreateLexwareWageTypeBindingModel
    {
        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(Kind))]
        public WageTypeKindWebApi Kind { get; set; }

        [DataMember(Name = nameof(ExternalId))]
        public int ExternalId { get; set; }

        public CreateLexwareWageTypeDto ToCreateLexwareWageTypeDto()
        {
            // Kind goes through ConvertWageTypeKindWebApi, which throws
            // ArgumentOutOfRangeException for any kind other than Day or TimeSpan.
            return new CreateLexwareWageTypeDto
            {
                Name = Name,
                Kind = Kind.ConvertWageTypeKindWebApi(),
                ExternalId = ExternalId
            };
        }
    }
}
