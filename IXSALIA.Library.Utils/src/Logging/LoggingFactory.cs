/*
 * Builds loggers named after a type by wrapping the log4net logger for that type.
 */
using System;
using log4net;
namespace IXSALIA.Library.Utils.Logging {
	public static class LoggingFactory {
		public static ILogger CreateLogger<T>() {
			return CreateLogger(typeof(T));
		}
		public static ILogger CreateLogger(Type type) {
			return new Log4NetLogger(LogManager.GetLogger(type));
		}
	}
}
