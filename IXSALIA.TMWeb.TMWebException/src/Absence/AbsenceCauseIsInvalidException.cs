/*
 * Reports that an absence cause is invalid. It keeps the cause's name and returns it through
 * Parameters as a single name parameter.
 */
namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using IXSALIA.TMWeb.TMWebException.Parameter;
    using System.Collections.Generic;

    public class AbsenceCauseIsInvalidException : TMWebBaseException
    {
        private readonly string absenceCauseName;
        public AbsenceCauseIsInvalidException(string absenceCauseName) : base(ExceptionType.AbsenceCauseIsInvalidException)
        {
            this.absenceCauseName = absenceCauseName;
        }
        public override IEnumerable<BaseErrorParameter> Parameters
        {
            get
            {
                // Each read builds a new one-element array from the name captured at construction.
                return new NameErrorParameter[] { new NameErrorParameter(absenceCauseName) };
            }
        }
    }
}
