using System;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Logging;
namespace IXSALIA.TMWeb.TMWebUtils.Concurrency {
	/// <summary>
	/// Starts work in the background (on the thread pool) and returns at once. Each call is a task of
	/// its own, so several calls run concurrently and in no fixed order. An exception of the work never
	/// reaches the caller: it is logged with the description and the returned task completes.
	/// </summary>
	public static class DefaultTaskScheduler {
		private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(DefaultTaskScheduler));

		public static Task StartNew(Action action, string description) {
			return Task.Run(() => {
				try {
					action();
				}
				catch (Exception ex) {
					logger.Error($"background task \"{description}\" failed", ex);
				}
			});
		}

		public static Task StartNewAsync(Func<Task> function, string description) {
			return Task.Run(async () => {
				try {
					await function();
				}
				catch (Exception ex) {
					logger.Error($"background task \"{description}\" failed", ex);
				}
			});
		}
	}
}
