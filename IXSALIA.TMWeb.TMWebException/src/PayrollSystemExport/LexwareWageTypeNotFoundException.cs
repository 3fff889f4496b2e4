/*
 * Puts the requested wage type id into its message, so id 7 gives '... wage type with id 7 not
 * found'.
 */
namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class LexwareWageTypeNotFoundException : TMWebBaseException
    {
        public LexwareWageTypeNotFoundException(long lexwareWageTypeId)
            : base(ExceptionType.LexwareWageTypeNotFoundException, string.Format("lexware wage type with id {0} not found", lexwareWageTypeId))
        { }
    }
}
