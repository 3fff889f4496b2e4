using IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces
{
    /// <summary>
    /// Core for handling the configuration of the payroll system export.
    /// </summary>
    public interface IPayrollSystemConfigurationCore : IPayrollSystemConfigurationCoreBase
    {
        /// <summary>
        /// Gets the configured payroll system for which export is performed.
        /// </summary>
        /// <remarks>
        /// Can be null if no specific payroll system is configured.
        /// </remarks>
        /// <param name="cancellationToken">Is checked at the beginning of this method.</param>
        /// <returns>The configured payroll system.</returns>
        /// <exception cref="OperationCanceledException">Is thrown if operation is cancelled.</exception>
        Task<PayrollSystemType?> GetConfiguredPayrollSystemAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets the configured payroll system for which export is performed.
        /// </summary>
        /// <param name="payrollSystem">The payroll system to configure.</param>
        /// <param name="cancellationToken">Is checked at the beginning of this method.</param>
        /// <exception cref="OperationCanceledException">Is thrown if operation is cancelled.</exception>
        Task SetConfiguredPayrollSystemAsync(PayrollSystemType? payrollSystem, CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks if configurations exist for specified <paramref name="payrollSystemType"/>.
        /// </summary>
        /// <param name="payrollSystemType">The payroll system to check if there exist configurations about.</param>
        /// <param name="cancellationToken">Is checked at the beginning of this method.</param>
        /// <returns>Indication if configurations for specified payroll system exist.</returns>
        Task<bool?> IsConfigurationExistingForPayrollSystemAsync(PayrollSystemType payrollSystemType, CancellationToken cancellationToken = default);
    }
}
