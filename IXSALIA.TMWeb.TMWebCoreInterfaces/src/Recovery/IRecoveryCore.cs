/*
 * Declares one asynchronous recovery operation with no input beyond a cancellation token and no
 * result value.
 */
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Recovery
{
	public interface IRecoveryCore
	{
		Task DoRecoveryAsync(CancellationToken cancellationToken = default(CancellationToken));
	}
}
