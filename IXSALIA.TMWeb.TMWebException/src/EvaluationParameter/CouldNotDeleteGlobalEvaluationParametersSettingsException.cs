/*
 * Reports a failure to delete global evaluation parameters settings, with an optional inner
 * exception holding the cause.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.EvaluationParameter {
	/** <summary> Summary description for CouldNotDeleteGlobalEvaluationParametersSettingsException. </summary> */
	public class CouldNotDeleteGlobalEvaluationParametersSettingsException : TMWebBaseException {
		const string defaultMessage = "could not delete global evaluation parameters settings";

		/// <summary>
		/// The literal here repeats the text of defaultMessage, so a change to the constant alone
		/// alters only the inner-exception constructor's message.
		/// </summary>
		public CouldNotDeleteGlobalEvaluationParametersSettingsException() : base( ExceptionType.CouldNotDeleteGlobalEvaluationParametersSettingsException, "could not delete global evaluation parameters settings" ) { }

		public CouldNotDeleteGlobalEvaluationParametersSettingsException( Exception innerException ) : base( ExceptionType.CouldNotDeleteGlobalEvaluationParametersSettingsException, defaultMessage, innerException ) { }
	}
}
