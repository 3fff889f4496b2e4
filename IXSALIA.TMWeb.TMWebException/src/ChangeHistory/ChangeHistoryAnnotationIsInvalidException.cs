/*
 * Reports an invalid change-history annotation. The caller's message is passed to the base class
 * together with its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.ChangeHistory
{
    public class ChangeHistoryAnnotationIsInvalidException : TMWebBaseException
    {
        public ChangeHistoryAnnotationIsInvalidException(string message)
            : base(ExceptionType.ChangeHistoryAnnotationIsInvalidException, message)
        {
        }
    }
}
