/*
 * Reports that an evaluation cannot run because license terms are violated. The parameterless
 * constructor passes null as the inner exception; otherwise the cause must itself be a
 * TMWebBaseException.
 */
namespace IXSALIA.TMWeb.TMWebException.License {
	/** <summary> Summary description for EvaluationCannotBeExecutedBecauseOfViolatedTermsOfLicenseException. </summary> */
	public class EvaluationCannotBeExecutedBecauseOfViolatedTermsOfLicenseException : TMWebBaseException {
		public EvaluationCannotBeExecutedBecauseOfViolatedTermsOfLicenseException() : this( null ) { }

		public EvaluationCannotBeExecutedBecauseOfViolatedTermsOfLicenseException( TMWebBaseException innerException ) : base( ExceptionType.EvaluationCannotBeExecutedBecauseOfViolatedTermsOfLicenseException, innerException ) { }
	}
}
