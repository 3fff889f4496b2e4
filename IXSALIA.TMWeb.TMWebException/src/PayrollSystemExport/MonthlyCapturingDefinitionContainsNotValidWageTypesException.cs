/*
 * Reports invalid wage types of a monthly capturing definition only through the caller's message,
 * under the matching ExceptionType tag.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class MonthlyCapturingDefinitionContainsNotValidWageTypesException : TMWebBaseException
    {
        public MonthlyCapturingDefinitionContainsNotValidWageTypesException(string message)
            : base(ExceptionType.MonthlyCapturingDefinitionContainsNotValidWageTypesException, message)
        { }
    }
}
