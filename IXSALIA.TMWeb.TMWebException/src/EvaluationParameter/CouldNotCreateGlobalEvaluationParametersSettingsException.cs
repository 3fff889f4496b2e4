/*
 * Reports a failure to create global evaluation parameters settings, with one fixed message and an
 * optional inner exception holding the cause.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.EvaluationParameter {
	/** <summary> Summary description for CouldNotCreateGlobalEvaluationParametersSettingsException. </summary> */
	public class CouldNotCreateGlobalEvaluationParametersSettingsException : TMWebBaseException {
		/// <summary>
		/// Both constructors use this constant, so the text is the same with or without an inner
		/// exception.
		/// </summary>
		const string defaultMessage = "could not create global evaluation parameters settings";

		public CouldNotCreateGlobalEvaluationParametersSettingsException() : base( ExceptionType.CouldNotCreateGlobalEvaluationParametersSettingsException, defaultMessage ) { }

		public CouldNotCreateGlobalEvaluationParametersSettingsException( Exception innerException ) : base( ExceptionType.CouldNotCreateGlobalEvaluationParametersSettingsException, defaultMessage, innerException ) { }
	}
}
