using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug
{
    /// <summary>
    /// Input that changes a Dalug wage type; a null Calculation keeps the stored template.
    /// </summary>
    public class EditDalugWageTypeDto : CreateEditDalugWageTypeBaseDto
    {
        public long Id { get; set; }
        public CreateCalculationDto Calculation { get; set; }
    }
}
