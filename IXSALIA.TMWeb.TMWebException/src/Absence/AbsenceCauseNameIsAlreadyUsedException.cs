/*
 * Reports that an absence cause's name is already in use. It stores that name and returns it
 * through Parameters as a single name parameter.
 */
namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using IXSALIA.TMWeb.TMWebException.Parameter;
    using System.Collections.Generic;

    public class AbsenceCauseNameIsAlreadyUsedException : TMWebBaseException
    {
        private readonly string absenceCauseName;
        public AbsenceCauseNameIsAlreadyUsedException(string absenceCauseName) : base(ExceptionType.AbsenceCauseNameIsAlreadyUsedException)
        {
            this.absenceCauseName = absenceCauseName;
        }
        public override IEnumerable<BaseErrorParameter> Parameters
        {
            get
            {
                // Each read builds a new array holding one name parameter with the stored name.
                return new NameErrorParameter[] { new NameErrorParameter(absenceCauseName) };
            }
        }
    }
}
