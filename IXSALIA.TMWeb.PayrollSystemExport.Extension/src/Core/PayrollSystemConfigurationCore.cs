/*
 * Reads and writes which payroll system is configured by delegating to the payroll system
 * configuration data accessor, and derives yes/no answers from those reads. Both "Is..." checks
 * start from GetConfiguredPayrollSystemAsync, so their result depends only on what the accessor
 * returns. A null payroll system means that none is configured.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core
{
    public class PayrollSystemConfigurationCore : IPayrollSystemConfigurationCore, IPayrollSystemConfigurationCoreBase
    {
        private readonly IPayrollSystemConfigurationDataAccessor payrollSystemConfigurationDataAccessor;

        public PayrollSystemConfigurationCore(IPayrollSystemConfigurationDataAccessor payrollSystemConfigurationDataAccessor)
        {
            this.payrollSystemConfigurationDataAccessor = payrollSystemConfigurationDataAccessor;
        }

        public async Task<bool> IsAnyPayrollSystemConfiguredAsync(CancellationToken cancellationToken = default)
        {
            // Any non-null PayrollSystemType counts as configured, whichever system it is.
            return (await GetConfiguredPayrollSystemAsync(cancellationToken)) != null;
        }

        public Task<PayrollSystemType?> GetConfiguredPayrollSystemAsync(CancellationToken cancellationToken = default)
        {
            return payrollSystemConfigurationDataAccessor.GetConfiguredPayrollSystemAsync(cancellationToken);
        }

        public Task SetConfiguredPayrollSystemAsync(PayrollSystemType? payrollSystem, CancellationToken cancellationToken = default)
        {
            return payrollSystemConfigurationDataAccessor.SetConfiguredPayrollSystemAsync(payrollSystem, cancellationToken);
        }

        public async Task<bool> IsConfigurationExistingForConfiguredPayrollSystemAsync(CancellationToken cancellationToken = default)
        {
            PayrollSystemType? configuredPayrollSystem = await GetConfiguredPayrollSystemAsync(cancellationToken);

            // With no configured system there is nothing to look up, so false is returned without
            // a second accessor call.
            if (configuredPayrollSystem == null)
            {
                return false;
            }
            else
            {
                // A null answer from the accessor is read as "exists". For example, with
                // DatevLodas configured, an accessor result of null gives true and a result of
                // false gives false.
                return await IsConfigurationExistingForPayrollSystemAsync(configuredPayrollSystem.Value, cancellationToken) ?? true;
            }
        }

        /// <summary>
        /// Passes the accessor's nullable result through unchanged; the null-to-true mapping
        /// happens only in the method above.
        /// </summary>
        public Task<bool?> IsConfigurationExistingForPayrollSystemAsync(PayrollSystemType payrollSystemType, CancellationToken cancellationToken = default)
        {
            return payrollSystemConfigurationDataAccessor.IsConfigurationExistingForPayrollSystemAsync(payrollSystemType, cancellationToken);
        }
    }
}
