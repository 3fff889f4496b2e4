/*
 * Reports that the value of a configuration key is missing; it carries only its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Configuration
{
    public class ValueForConfigurationKeyIsMissingException : TMWebBaseException
    {
        public ValueForConfigurationKeyIsMissingException()
            :base(ExceptionType.ValueForConfigurationKeyIsMissingException)
        {
        }
    }
}
