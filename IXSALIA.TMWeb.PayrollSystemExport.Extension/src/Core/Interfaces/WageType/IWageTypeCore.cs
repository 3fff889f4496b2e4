using IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType
{
    /// <summary>
    /// Core for the wage types of all payroll systems, within the payroll system export module.
    /// </summary>
    public interface IWageTypeCore : IWageTypeCoreBase
    {
    }
}
