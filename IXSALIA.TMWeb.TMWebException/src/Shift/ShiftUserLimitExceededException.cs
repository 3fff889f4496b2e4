/*
 * Takes no arguments and records neither the limit nor the current count, only the tag.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class ShiftUserLimitExceededException : TMWebBaseException
    {
        public ShiftUserLimitExceededException()
            : base(ExceptionType.ShiftUserLimitExceededException)
        { }
    }
}
