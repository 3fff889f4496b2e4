/*
 * Reports an unsupported evaluation timestamp, passing the caller's message to the base exception.
 */
namespace IXSALIA.TMWeb.TMWebException.General {
	/** <summary> Summary description for EvaluationTimestampIsNotSupportedException. </summary> */
	public class EvaluationTimestampIsNotSupportedException : TMWebBaseException {
		public EvaluationTimestampIsNotSupportedException( string message ) : base( ExceptionType.EvaluationTimestampIsNotSupportedException, message ) { }
	}
}
