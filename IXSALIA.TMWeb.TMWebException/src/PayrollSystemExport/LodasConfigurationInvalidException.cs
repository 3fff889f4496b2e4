/*
 * Forwards a caller-supplied message with the LodasConfigurationInvalidException tag and keeps no
 * fields or error parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class LodasConfigurationInvalidException : TMWebBaseException
    {
        public LodasConfigurationInvalidException(string message)
            : base(ExceptionType.LodasConfigurationInvalidException, message)
        { }
    }
}
