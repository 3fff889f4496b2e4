/*
 * Receives the edited name, external id and optional calculation of a Lexware wage type and
 * converts them into an EditLexwareWageTypeDto. The kind cannot be changed through this model.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lexware
{
    [DataContract]
    public class EditLexwareWageTypeBindingModel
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

        /// <summary>
        /// The id comes from the caller and not from the body, so the caller decides which wage
        /// type is edited. The calculation is converted only when present.
        /// </summary>
        public EditLexwareWageTypeDto ToEditLexwareWageTypeDto(long wageTypeId)
        {
            return new EditLexwareWageTypeDto
            {
                Id = wageTypeId,
                Name = Name,
                ExternalId = ExternalId,
                Calculation = Calculation?.ToCreateCalculationDto()
            };
        }
    }
}
