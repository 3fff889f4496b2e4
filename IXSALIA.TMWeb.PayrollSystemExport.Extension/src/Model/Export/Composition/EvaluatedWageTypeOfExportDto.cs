using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition
{
    /// <summary>
    /// A wage type used by an export.
    /// </summary>
    public abstract class EvaluatedWageTypeOfExportDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public WageTypeKind Kind { get; set; }
    }
}
