/*
 * Reports that an absence cause is used in a wage type's calculation template; it carries only its
 * exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Absence
{
    public class AbsenceCauseUsedInCalculationTemplateOfWageTypeException : TMWebBaseException
    {
        public AbsenceCauseUsedInCalculationTemplateOfWageTypeException()
            : base(ExceptionType.AbsenceCauseUsedInCalculationTemplateOfWageType)
        {
        }
    }
}
