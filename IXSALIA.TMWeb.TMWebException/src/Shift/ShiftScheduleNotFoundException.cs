/*
 * Formats the missing id into its message, so id 1 reads 'shift schedule with id 1 was not found'.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class ShiftScheduleNotFoundException : TMWebBaseException
    {
        public ShiftScheduleNotFoundException(long id)
            : base(ExceptionType.ShiftScheduleNotFoundException, string.Format("shift schedule with id {0} was not found", id))
        { }
    }
}
