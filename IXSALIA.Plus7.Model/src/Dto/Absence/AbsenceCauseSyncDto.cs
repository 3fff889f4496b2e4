/*
 * Carries an absence cause's name and abbreviation as plain strings.
 */
namespace IXSALIA.Plus7.Model.Dto.Absence
{
    public class AbsenceCauseSyncDto
    {
        public string Name { get; set; }
        public string Abbreviation { get; set; }
    }
}
