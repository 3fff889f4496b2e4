/*
 * Reports that a change entry was not found; it carries only its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.ChangeHistory
{
    public class ChangeEntryNotFoundException : TMWebBaseException
    {
        public ChangeEntryNotFoundException()
            : base(ExceptionType.ChangeEntryNotFoundException)
        {
        }
    }
}
