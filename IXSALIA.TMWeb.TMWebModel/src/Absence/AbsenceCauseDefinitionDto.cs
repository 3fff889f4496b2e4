/*
 * Pairs an absence cause type with a flag saying whether a cause of that type should be created.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    public class AbsenceCauseDefinitionDto
    {
        public AbsenceCauseDefinitionDto()
        {
        }

        public AbsenceCauseType AbsenceCauseType { get; set; }

        public bool ShouldBeCreated { get; set; }
    }
}
