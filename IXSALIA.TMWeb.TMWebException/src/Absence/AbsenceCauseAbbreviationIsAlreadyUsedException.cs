/*
 * Reports that an absence cause's abbreviation is already taken. It keeps the affected cause's
 * name and returns it through Parameters as a single name parameter.
 */
namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using IXSALIA.TMWeb.TMWebException.Parameter;
    using System.Collections.Generic;

    public class AbsenceCauseAbbreviationIsAlreadyUsedException : TMWebBaseException
    {
        private readonly string absenceCauseName;
        public AbsenceCauseAbbreviationIsAlreadyUsedException(string absenceCauseName) : base(ExceptionType.AbsenceCauseAbbreviationIsAlreadyUsedException)
        {
            this.absenceCauseName = absenceCauseName;
        }
        public override IEnumerable<BaseErrorParameter> Parameters
        {
            get
            {
                // Each read builds a new one-element array whose only entry is the name passed to
                // the constructor.
                return new NameErrorParameter[] { new NameErrorParameter(absenceCauseName) };
            }
        }
    }
}
