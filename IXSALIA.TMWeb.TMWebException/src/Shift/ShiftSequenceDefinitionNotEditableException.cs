/*
 * Tags a caller-supplied message with ShiftSequenceDefinitionNotEditableException and stores no
 * ids or parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Shift
{
    public class ShiftSequenceDefinitionNotEditableException : TMWebBaseException
    {
        public ShiftSequenceDefinitionNotEditableException(string message)
            : base(ExceptionType.ShiftSequenceDefinitionNotEditableException, message)
        { }
    }
}
