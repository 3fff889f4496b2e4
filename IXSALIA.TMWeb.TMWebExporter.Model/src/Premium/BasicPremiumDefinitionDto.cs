/*
 * Minimal premium definition: an identifier plus an optional name and short name.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Premium
{
    public class BasicPremiumDefinitionDto
    {
        public BasicPremiumDefinitionDto()
        {
        }

        public long Id { get; set; }

        public string? Name { get; set; }

        public string? ShortName { get; set; }
    }
}
