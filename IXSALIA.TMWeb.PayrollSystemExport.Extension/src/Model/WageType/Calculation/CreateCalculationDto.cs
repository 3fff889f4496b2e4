using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation
{
    /// <summary>
    /// The ordered components of a wage type calculation.
    /// </summary>
    public class CreateCalculationDto
    {
        public IEnumerable<CreateCalculationComponentDto> Components { get; set; }
    }
}
