/*
 * Puts the missing assignment id into a fixed message, so id 11 gives 'shift group assignment with
 * id 11 was not found'.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class ShiftGroupAssignmentNotFoundException : TMWebBaseException
    {
        public ShiftGroupAssignmentNotFoundException(long id)
            : base(ExceptionType.ShiftGroupAssignmentNotFoundException, string.Format("shift group assignment with id {0} was not found", id))
        { }
    }
}
