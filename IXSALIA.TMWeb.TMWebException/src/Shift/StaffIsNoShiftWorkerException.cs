/*
 * Formats the staff id into its message, so id 14 gives 'the staff with id 14 must be licensed as
 * shift worker'.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class StaffIsNoShiftWorkerException : TMWebBaseException
    {
        public StaffIsNoShiftWorkerException(long staffId)
            : base(ExceptionType.StaffIsNoShiftWorkerException, string.Format("the staff with id {0} must be licensed as shift worker", staffId))
        { }
    }
}
