/*
 * Reports that a change entry's reason is too long; it carries only its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.ChangeHistory
{
    public class ChangeEntryReasonIsTooLongException : TMWebBaseException
    {
        public ChangeEntryReasonIsTooLongException()
            : base(ExceptionType.ChangeEntryReasonIsTooLongException)
        {
        }
    }
}
