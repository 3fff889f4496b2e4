/*
 * Reports a failure to read global evaluation parameters settings; the cause can be passed as an
 * inner exception.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.EvaluationParameter {
	/** <summary> Summary description for CouldNotGetGlobalEvaluationParametersSettingsException. </summary> */
	public class CouldNotGetGlobalEvaluationParametersSettingsException : TMWebBaseException {
		const string defaultMessage = "could not get global evaluation parameters settings";

		/// <summary>
		/// The literal repeats defaultMessage, so a change to the constant alone affects only the
		/// constructor that takes an inner exception.
		/// </summary>
		public CouldNotGetGlobalEvaluationParametersSettingsException() : base( ExceptionType.CouldNotGetGlobalEvaluationParametersSettingsException, "could not get global evaluation parameters settings" ) { }

		public CouldNotGetGlobalEvaluationParametersSettingsException( Exception innerException ) : base( ExceptionType.CouldNotGetGlobalEvaluationParametersSettingsException, defaultMessage, innerException ) { }
	}
}
