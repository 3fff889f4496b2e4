/*
 * Holds one timestamp as an error parameter; the property also has a public setter.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.Parameter {
	public class TimestampErrorParameter : BaseErrorParameter {
		public TimestampErrorParameter( DateTime timestamp ) : base( ErrorParameterType.Timestamp ) {
			Timestamp = timestamp;
		}

		public DateTime Timestamp {
			get;
			set;
		}
	}
}
