using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug
{
    /// <summary>
    /// Input for a new Dalug wage type; its calculation is set by editing.
    /// </summary>
    public class CreateDalugWageTypeDto : CreateEditDalugWageTypeBaseDto
    {
        public WageTypeKind Kind { get; set; }
    }
}
