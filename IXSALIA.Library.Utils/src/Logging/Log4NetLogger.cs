/*
 * Passes each severity call, message and exception unchanged, to a log4net ILog.
 */
using System;
using log4net;
using log4net.Core;
namespace IXSALIA.Library.Utils.Logging {
	/// <summary>
	/// <see cref="ILogger"/> that writes to a log4net logger.
	/// </summary>
	internal class Log4NetLogger : ILogger {
		private readonly ILog log;
		public Log4NetLogger(ILog log) {
			this.log = log;
		}
		public void Trace(object message, Exception exception = null) {
			// ILog has no Trace method, so the call goes to the underlying logger with
			// Level.Trace; typeof(Log4NetLogger) is the caller stack boundary, so location info
			// skips this wrapper.
			log.Logger.Log(typeof(Log4NetLogger), Level.Trace, message, exception);
		}
		public void Debug(object message, Exception exception = null) {
			log.Debug(message, exception);
		}
		public void Info(object message, Exception exception = null) {
			log.Info(message, exception);
		}
		public void Warn(object message, Exception exception = null) {
			log.Warn(message, exception);
		}
		public void Error(object message, Exception exception = null) {
			log.Error(message, exception);
		}
	}
}
