/*
 * Takes no arguments and forwards only the UsedInCalculationTemplateOfWageTypeException tag, so no
 * wage type id reaches the caller.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class UsedInCalculationTemplateOfWageTypeException : TMWebBaseException
    {
        public UsedInCalculationTemplateOfWageTypeException()
            : base(ExceptionType.UsedInCalculationTemplateOfWageTypeException)
        { }
    }
}
