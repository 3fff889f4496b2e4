/*
 * Wraps a caller-supplied message under the DalugConfigurationInvalidException tag and adds no
 * fields or parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class DalugConfigurationInvalidException : TMWebBaseException
    {
        public DalugConfigurationInvalidException(string message)
            : base(ExceptionType.DalugConfigurationInvalidException, message)
        { }
    }
}
