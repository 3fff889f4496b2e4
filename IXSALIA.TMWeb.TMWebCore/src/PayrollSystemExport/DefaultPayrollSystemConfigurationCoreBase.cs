/*
 * Both payroll checks return completed tasks holding false without reading any storage or the
 * cancellation token, so each call yields false even when the token is already cancelled.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebTransaction;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.PayrollSystemExport
{
    public class DefaultPayrollSystemConfigurationCoreBase : IPayrollSystemConfigurationCoreBase
    {
        public Task<bool> IsAnyPayrollSystemConfiguredAsync(CancellationToken cancellationToken = default) => Task.FromResult(false);

        public Task<bool> IsConfigurationExistingForConfiguredPayrollSystemAsync(CancellationToken cancellationToken = default) => Task.FromResult(false);
    }
}
