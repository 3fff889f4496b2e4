/*
 * Pairs the caller's message with the ShiftSequenceDefinitionNotValidException tag and keeps no
 * other data.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class ShiftSequenceDefinitionNotValidException : TMWebBaseException
    {
        public ShiftSequenceDefinitionNotValidException(string message)
            : base(ExceptionType.ShiftSequenceDefinitionNotValidException, message)
        { }
    }
}
