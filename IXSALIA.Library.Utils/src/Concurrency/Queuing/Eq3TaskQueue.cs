/*
 * Runs queued async work items, starting them in the order they were enqueued, on worker loops
 * launched with Task.Run. Enqueue and the workers share the queue and the runningWorkers count
 * under one lock. A worker dequeues until it finds the queue empty, then decrements the count and
 * exits inside that same lock. An item enqueued after that exit therefore sees one worker fewer,
 * and at zero it starts a new worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
namespace IXSALIA.Library.Utils.Concurrency.Queuing {
	public class Eq3TaskQueue : IEq3TaskQueue {
		private readonly Queue<(Func<Task> TaskFactory, string TaskTag, CancellationToken CancellationToken)> queue = new Queue<(Func<Task>, string, CancellationToken)>();
		private readonly object locker = new object();
		private readonly ILogger logger;
		private readonly int maximumConcurrencyTasks;
		private readonly int minQueuedTasksBeforeStartNewThread;
		private int runningWorkers;

		private Eq3TaskQueue(ILogger logger, int maximumConcurrencyTasks, int minQueuedTasksBeforeStartNewThread) {
			if (maximumConcurrencyTasks < 1) {
				throw new ArgumentOutOfRangeException(nameof(maximumConcurrencyTasks), maximumConcurrencyTasks, "at least one task must be able to run");
			}
			this.logger = logger;
			this.maximumConcurrencyTasks = maximumConcurrencyTasks;
			// Values below one are raised to one, so e.g. 0 or -5 lets each enqueue start a worker
			// until maximumConcurrencyTasks workers run.
			this.minQueuedTasksBeforeStartNewThread = Math.Max(1, minQueuedTasksBeforeStartNewThread);
		}

		/// <summary>
		/// A queue that logs for the owner type <typeparamref name="TOwner"/>. A further worker is started
		/// while fewer than <paramref name="maximumConcurrencyTasks"/> run and at least
		/// <paramref name="minQueuedTasksBeforeStartNewThread"/> tasks wait; one worker always runs while tasks wait.
		/// </summary>
		public static IEq3TaskQueue Create<TOwner>(int maximumConcurrencyTasks = int.MaxValue, int minQueuedTasksBeforeStartNewThread = 1) {
			return new Eq3TaskQueue(LoggingFactory.CreateLogger<TOwner>(), maximumConcurrencyTasks, minQueuedTasksBeforeStartNewThread);
		}

		public void Enqueue(Func<Task> taskFactory, string taskTag, CancellationToken cancellationToken) {
			CheckUtils.EnsureNotNull(taskFactory, taskTag);
			lock (locker) {
				queue.Enqueue((taskFactory, taskTag, cancellationToken));
				// Example with maximum 2 and threshold 3: the first item starts a worker; a second
				// worker starts only when three items wait while one worker runs.
				if (runningWorkers == 0 || (runningWorkers < maximumConcurrencyTasks && queue.Count >= minQueuedTasksBeforeStartNewThread)) {
					runningWorkers++;
					Task.Run(WorkAsync);
				}
			}
		}

		private async Task WorkAsync() {
			while (true) {
				(Func<Task> TaskFactory, string TaskTag, CancellationToken CancellationToken) item;
				lock (locker) {
					if (queue.Count == 0) {
						runningWorkers--;
						return;
					}
					item = queue.Dequeue();
				}
				// A cancelled item is dropped without calling its factory; this loop does not look
				// at the token again once the task has started.
				if (item.CancellationToken.IsCancellationRequested) {
					logger.Debug("queued task \"" + item.TaskTag + "\" was cancelled before it started");
					continue;
				}
				try {
					await item.TaskFactory();
				}
				catch (Exception ex) {
					// A failure is logged and the loop goes on with the next item, so a failing
					// item does not end the worker.
					logger.Error("queued task \"" + item.TaskTag + "\" failed", ex);
				}
			}
		}
	}
}
