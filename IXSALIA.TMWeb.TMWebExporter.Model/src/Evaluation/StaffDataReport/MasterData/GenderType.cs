/*
 * Gives the two values used as a staff member's salutation.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData
{
    public enum GenderType
    {
        Male = 1,
        Female = 2
    }
}
