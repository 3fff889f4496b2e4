/*
 * Logging contract with five severities from Trace to Error, each taking a message object and an
 * optional exception.
 */
using System;
namespace IXSALIA.Library.Utils.Logging {
	public interface ILogger {
		void Trace(object message, Exception exception = null);
		void Debug(object message, Exception exception = null);
		void Info(object message, Exception exception = null);
		void Warn(object message, Exception exception = null);
		void Error(object message, Exception exception = null);
	}
}
