/*
 * Carries the type, name and abbreviation used to create a default absence cause.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    public class CreateDefaultAbsenceCauseDto
    {
        public AbsenceCauseType AbsenceCauseType { get; set; }

        public string Name { get; set; }

        public string Abbreviation { get; set; }
    }
}
