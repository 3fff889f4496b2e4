/*
 * Formats the id into its message, so id 2 reads 'the shift group with id 2 was not found'.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class ShiftGroupNotFoundException : TMWebBaseException
    {
        public ShiftGroupNotFoundException(long id)
            : base(ExceptionType.ShiftGroupNotFoundException, string.Format("the shift group with id {0} was not found", id))
        { }
    }
}
