using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware
{
    /// <summary>
    /// Input that changes a Lexware wage type; a null Calculation keeps the stored template.
    /// </summary>
    public class EditLexwareWageTypeDto : CreateEditLexwareWageTypeBaseDto
    {
        public long Id { get; set; }
        public CreateCalculationDto Calculation { get; set; }
    }
}
