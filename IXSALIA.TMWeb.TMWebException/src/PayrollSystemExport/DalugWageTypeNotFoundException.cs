/*
 * Builds its message from the missing wage type id, so id 42 yields '... with id 42 not found'.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class DalugWageTypeNotFoundException : TMWebBaseException
    {
        public DalugWageTypeNotFoundException(long dalugWageTypeId)
            : base(ExceptionType.DalugWageTypeNotFoundException, string.Format("dalug wage type with id {0} not found", dalugWageTypeId))
        { }
    }
}
