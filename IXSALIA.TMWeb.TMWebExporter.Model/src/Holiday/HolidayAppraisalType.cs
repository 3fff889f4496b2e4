/*
 * Tells whether a holiday counts as a full day or a half day.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Holiday
{
    public enum HolidayAppraisalType
    {
        Full = 1,
        Half = 2
    }
}
