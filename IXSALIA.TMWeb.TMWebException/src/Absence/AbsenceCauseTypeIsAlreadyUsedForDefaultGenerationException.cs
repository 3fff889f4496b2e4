/*
 * Reports that an absence cause type is already used for default generation; it carries only its
 * exception type.
 */
namespace IXSALIA.TMWeb.TMWebException.Absence
{
    public class AbsenceCauseTypeIsAlreadyUsedForDefaultGenerationException : TMWebBaseException
    {
        public AbsenceCauseTypeIsAlreadyUsedForDefaultGenerationException()
            : base(ExceptionType.AbsenceCauseTypeIsAlreadyUsedForDefaultGenerationException)
        {
        }
    }
}
