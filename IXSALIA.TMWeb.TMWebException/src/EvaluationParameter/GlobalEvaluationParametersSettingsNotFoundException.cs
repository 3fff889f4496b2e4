/*
 * Reports missing global evaluation parameters settings, with or without the requested id, and
 * builds its message from whichever was given.
 */
namespace IXSALIA.TMWeb.TMWebException.EvaluationParameter {
	/** <summary> Summary description for GlobalEvaluationParametersSettingsNotFoundException. </summary> */
	public class GlobalEvaluationParametersSettingsNotFoundException : TMWebBaseException {
		readonly long requestedId;

		public GlobalEvaluationParametersSettingsNotFoundException() : base( ExceptionType.GlobalEvaluationParametersSettingsNotFoundException ) {
			requestedId = -1;
		}

		public GlobalEvaluationParametersSettingsNotFoundException( long requestedSettingsId ) : base( ExceptionType.GlobalEvaluationParametersSettingsNotFoundException ) {
			requestedId = requestedSettingsId;
		}

		public override string Message {
			get {
				if( requestedId != -1 ) {
					// Example: id 12 gives "...settings with the id 12 were not found"; an
					// explicit id of -1 falls through to the text without an id.
					return string.Format( "the requested global evaluation parameters settings with the id {0} were not found", requestedId );
				}

				return "the requested global evaluation parameters settings were not found";
			}
		}
	}
}
