/*
 * Tags a caller-supplied message with DalugWageTypeInvalidException and keeps no extra fields or
 * parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class DalugWageTypeInvalidException : TMWebBaseException
    {
        public DalugWageTypeInvalidException(string message)
            : base(ExceptionType.DalugWageTypeInvalidException, message)
        { }
    }
}
