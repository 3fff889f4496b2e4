using System;
using System.Threading.Tasks;
namespace IXSALIA.TMWeb.TMWebUtils {
	public static class AsyncHelper {
		/// <summary>
		/// Runs the asynchronous function on the thread pool and blocks until its result is there, so a
		/// synchronization context of the caller (e.g. ASP.NET) cannot deadlock the wait. Exceptions are
		/// thrown unwrapped.
		/// </summary>
		public static T RunSync<T>(Func<Task<T>> function) {
			return Task.Run(function).GetAwaiter().GetResult();
		}
	}
}
