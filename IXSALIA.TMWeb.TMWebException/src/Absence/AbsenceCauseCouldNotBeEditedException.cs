/*
 * Reports that an absence cause could not be edited. It keeps the cause's id and name and returns
 * both together through Parameters as one combined id-and-name parameter.
 */
namespace IXSALIA.TMWeb.TMWebException.Absence
{
    using IXSALIA.TMWeb.TMWebException.Parameter;
    using System.Collections.Generic;

    public class AbsenceCauseCouldNotBeEditedException : TMWebBaseException
    {
        private readonly long id;
        private readonly string name = string.Empty;

        public AbsenceCauseCouldNotBeEditedException(long id, string name) : base(ExceptionType.AbsenceCauseCouldNotBeEditedException)
        {
            this.id = id;
            this.name = name;
        }
        public override IEnumerable<BaseErrorParameter> Parameters
        {
            get
            {
                // Each read yields exactly one parameter carrying both values, rather than a
                // separate parameter for each.
                return new IdAndNameErrorParameter[] { new IdAndNameErrorParameter(id, name) };
            }
        }
    }
}
