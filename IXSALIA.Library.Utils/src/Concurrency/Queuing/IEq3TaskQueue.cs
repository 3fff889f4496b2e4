using System;
using System.Threading;
using System.Threading.Tasks;
namespace IXSALIA.Library.Utils.Concurrency.Queuing {
	/// <summary>
	/// Runs queued asynchronous tasks in the order they were enqueued, with a limited number of tasks at a time.
	/// </summary>
	public interface IEq3TaskQueue {
		/// <summary>
		/// Queues the task and returns at once. A task whose token is cancelled before it starts is skipped;
		/// an exception of the task is logged with its tag.
		/// </summary>
		void Enqueue(Func<Task> taskFactory, string taskTag, CancellationToken cancellationToken);
	}
}
