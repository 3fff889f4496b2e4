using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware
{
    /// <summary>
    /// Input for a new Lexware wage type; its calculation is set by editing.
    /// </summary>
    public class CreateLexwareWageTypeDto : CreateEditLexwareWageTypeBaseDto
    {
        public WageTypeKind Kind { get; set; }
    }
}
