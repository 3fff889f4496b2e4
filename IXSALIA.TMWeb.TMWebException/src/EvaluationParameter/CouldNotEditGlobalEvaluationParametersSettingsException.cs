/*
 * Reports a failure to edit global evaluation parameters settings; the cause can be attached as an
 * inner exception.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.EvaluationParameter {
	/** <summary> Summary description for CouldNotEditGlobalEvaluationParametersSettingsException. </summary> */
	public class CouldNotEditGlobalEvaluationParametersSettingsException : TMWebBaseException {
		const string defaultMessage = "could not edit global evaluation parameters settings";

		/// <summary>
		/// This constructor spells out the text of defaultMessage as a literal, so a change to the
		/// constant alone reaches only the constructor below.
		/// </summary>
		public CouldNotEditGlobalEvaluationParametersSettingsException() : base( ExceptionType.CouldNotEditGlobalEvaluationParametersSettingsException, "could not edit global evaluation parameters settings" ) { }

		public CouldNotEditGlobalEvaluationParametersSettingsException( Exception innerException ) : base( ExceptionType.CouldNotEditGlobalEvaluationParametersSettingsException, defaultMessage, innerException ) { }
	}
}
