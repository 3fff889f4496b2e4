/*
 * Reports that a contract assignment starts too early; it carries only its exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract.Assignment
{
    public class StartOfContractAssignmentIsTooEarlyException : TMWebBaseException
    {
        public StartOfContractAssignmentIsTooEarlyException()
            : base(ExceptionType.StartOfContractAssignmentIsTooEarlyException)
        {
        }
    }
}
