/*
 * Reports that the value of a configuration key is invalid; it carries only its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Configuration
{
    public class ValueForConfigurationKeyIsInvalidException : TMWebBaseException
    {
        public ValueForConfigurationKeyIsInvalidException()
            :base(ExceptionType.ValueForConfigurationKeyIsInvalidException)
        {
        }
    }
}
