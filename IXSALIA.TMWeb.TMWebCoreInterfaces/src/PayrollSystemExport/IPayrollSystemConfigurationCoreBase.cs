/*
 * Declares two asynchronous yes/no checks about payroll system configuration; the second takes no
 * argument, so it relies on state the implementation already holds.
 */
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport
{
	public interface IPayrollSystemConfigurationCoreBase
	{
		Task<bool> IsAnyPayrollSystemConfiguredAsync(
			CancellationToken cancellationToken = default(CancellationToken));

		Task<bool> IsConfigurationExistingForConfiguredPayrollSystemAsync(
			CancellationToken cancellationToken = default(CancellationToken));
	}
}
