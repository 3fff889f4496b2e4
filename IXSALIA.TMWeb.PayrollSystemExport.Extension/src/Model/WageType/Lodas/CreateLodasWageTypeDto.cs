using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas
{
    /// <summary>
    /// Input for a new Lodas wage type; its calculation is set by editing.
    /// </summary>
    public class CreateLodasWageTypeDto : CreateEditLodasWageTypeBaseDto
    {
        public WageTypeKind Kind { get; set; }
    }
}
