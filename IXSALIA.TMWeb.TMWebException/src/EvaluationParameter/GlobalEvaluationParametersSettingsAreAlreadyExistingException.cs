/*
 * Reports that global evaluation parameters settings already exist; Message always returns one
 * fixed text, and no other data is kept.
 */
namespace IXSALIA.TMWeb.TMWebException.EvaluationParameter {
	/** <summary> Summary description for GlobalEvaluationParametersSettingsAreAlreadyExistingException. </summary> */
	public class GlobalEvaluationParametersSettingsAreAlreadyExistingException : TMWebBaseException {
		public GlobalEvaluationParametersSettingsAreAlreadyExistingException() : base( ExceptionType.GlobalEvaluationParametersSettingsAreAlreadyExistingException ) { }

		public override string Message {
			get { return "the global evaluation parameters settings are already existing"; }
		}
	}
}
