/*
 * Receives the components of a wage type calculation and turns them into a CreateCalculationDto,
 * converting each component through its own ToCreateCalculationComponentDto in the order given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation
{
    /// <summary>
    /// The ordered components of a wage type calculation.
    /// </summary>
    [DataContract]
    public class CreateCalculationBindingModel
    {
        [DataMember(Name = nameof(Components))]
        public IEnumerable<CreateCalculationComponentBindingModel> Components { get; set; }

        public CreateCalculationDto ToCreateCalculationDto()
        {
            return new CreateCalculationDto
            {
                Components = Components?.Select(component => component.ToCreateCalculationComponentDto()).ToList()
            };
        }
    }
}
