/*
 * Formats the missing id into a fixed message, so id 5 gives 'shift sequence definition with id 5
 * was not found'.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class ShiftSequenceDefinitionNotFoundException : TMWebBaseException
    {
        public ShiftSequenceDefinitionNotFoundException(long id)
            : base(ExceptionType.ShiftSequenceDefinitionNotFoundException, string.Format("shift sequence definition with id {0} was not found", id))
        { }
    }
}
