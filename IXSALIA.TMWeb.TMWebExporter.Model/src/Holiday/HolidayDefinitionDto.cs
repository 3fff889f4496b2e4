/*
 * A holiday definition: identifier, optional name, appraisal type and whether it is predefined.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Holiday
{
    public class HolidayDefinitionDto
    {
        public long Id { get; set; }

        public string? Name { get; set; }

        public HolidayAppraisalType Appraisal { get; set; }

        public bool IsPredefined { get; set; }
    }
}
