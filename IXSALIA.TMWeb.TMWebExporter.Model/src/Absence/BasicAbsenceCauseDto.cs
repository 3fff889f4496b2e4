/*
 * Carries an absence cause as an id, a display name and a short abbreviation, with no behaviour of
 * its own.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Absence
{
    public class BasicAbsenceCauseDto
    {
        public System.Int64 Id { get; set; }
        public System.String Name { get; set; }
        public System.String Abbreviation { get; set; }
    }
}
