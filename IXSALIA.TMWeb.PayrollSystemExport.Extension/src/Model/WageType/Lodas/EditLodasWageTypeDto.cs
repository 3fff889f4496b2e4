using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas
{
    /// <summary>
    /// Input that changes a Lodas wage type; a null Calculation keeps the stored template.
    /// </summary>
    public class EditLodasWageTypeDto : CreateEditLodasWageTypeBaseDto
    {
        public long Id { get; set; }
        public CreateCalculationDto Calculation { get; set; }
    }
}
