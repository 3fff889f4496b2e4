using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces
{
    /// <summary>
    ///     The database accessor interface for the payroll system configuration.
    /// </summary>
    #nullable enable
    public interface IPayrollSystemConfigurationDataAccessor
    {
        /// <summary>
        ///     Gets the configured payroll system.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The configured payroll system, or null if no payroll system is configured.</returns>
        Task<PayrollSystemType?> GetConfiguredPayrollSystemAsync(CancellationToken cancellationToken = default);

        /// <summary>
        ///     Sets the configured payroll system.
        /// </summary>
        /// <param name="payrollSystem">The designated configured payroll system.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task SetConfiguredPayrollSystemAsync(PayrollSystemType? payrollSystem, CancellationToken cancellationToken = default);

        /// <summary>
        ///     Determines whether at least one settings are stored for the given payroll system or not.
        /// </summary>
        /// <param name="payrollSystemType">The payroll system to check.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns><c>true</c> if settings are stored for the given payroll system type; else <c>false</c>; or <c>null</c>, if the payroll system is invalid.</returns>
        Task<bool?> IsConfigurationExistingForPayrollSystemAsync(PayrollSystemType payrollSystemType, CancellationToken cancellationToken = default);
    }
}
