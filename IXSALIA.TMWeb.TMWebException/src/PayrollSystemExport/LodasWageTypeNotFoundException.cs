/*
 * Formats the looked-up id into a fixed lowercase message, so id 3 reads '... with id 3 not
 * found'.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class LodasWageTypeNotFoundException : TMWebBaseException
    {
        public LodasWageTypeNotFoundException(long lodasWageTypeId)
            : base(ExceptionType.LodasWageTypeNotFoundException, string.Format("lodas wage type with id {0} not found", lodasWageTypeId))
        { }
    }
}
