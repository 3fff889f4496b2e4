/*
 * Base for Web API controllers that need a payroll system to be configured. Derived controllers
 * pass the configuration core to the constructor and call GetConfiguredPayrollSystemAsync, which
 * turns the core's null result into a PayrollSystemIsNotConfiguredException.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller;

public abstract class GetUserAndConfiguredPayrollSystemController : TMWebBaseController
{
    private readonly IPayrollSystemConfigurationCore payrollSystemConfigurationCore;

    protected GetUserAndConfiguredPayrollSystemController(IPayrollSystemConfigurationCore payrollSystemConfigurationCore)
    {
        this.payrollSystemConfigurationCore = payrollSystemConfigurationCore;
    }

    protected async Task<PayrollSystemType> GetConfiguredPayrollSystemAsync(CancellationToken cancellationToken = default)
    {
        PayrollSystemType? payrollSystemType = await payrollSystemConfigurationCore.GetConfiguredPayrollSystemAsync(cancellationToken);

        // Null from the core means no payroll system is set. Here that is an error, whereas the
        // configuration controller's GET returns null instead.
        if (payrollSystemType is null)
        {
            throw new PayrollSystemIsNotConfiguredException();
        }

        return (PayrollSystemType)payrollSystemType!;
    }
}
