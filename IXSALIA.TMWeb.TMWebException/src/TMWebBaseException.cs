using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using IXSALIA.TMWeb.TMWebException.Parameter;

namespace IXSALIA.TMWeb.TMWebException {
	/// <summary>
	/// Base of every error of the program. The type code tells a client which error occurred, and
	/// Parameters carries the details a message about it needs.
	/// </summary>
	[Serializable]
	public abstract class TMWebBaseException : Exception {
		protected TMWebBaseException( ExceptionType exceptionType ) : this( exceptionType, null, null ) { }

		protected TMWebBaseException( ExceptionType exceptionType, string message ) : this( exceptionType, message, null ) { }

		protected TMWebBaseException( ExceptionType exceptionType, Exception innerException ) : this( exceptionType, null, innerException ) { }

		protected TMWebBaseException( ExceptionType exceptionType, string message, Exception innerException ) : base( message, innerException ) {
			ExceptionType = exceptionType;
		}

		/// <summary>
		/// The type code is not read from the stream; each subclass passes its own.
		/// </summary>
		protected TMWebBaseException( ExceptionType exceptionType, SerializationInfo info, StreamingContext context ) : base( info, context ) {
			ExceptionType = exceptionType;
		}

		public ExceptionType ExceptionType { get; }

		/// <summary>
		/// The cause when it is itself an error of the program, otherwise null.
		/// </summary>
		public TMWebBaseException InnerTMWebException => InnerException as TMWebBaseException;

		/// <summary>
		/// Empty unless a subclass has details to report.
		/// </summary>
		public virtual IEnumerable<BaseErrorParameter> Parameters => Enumerable.Empty<BaseErrorParameter>();
	}
}
