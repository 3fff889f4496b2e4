/*
 * Staff scope for an export; All is 0, so it is the default.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection
{
    public enum StaffSelectionType
    {
        All = 0,
        Single = 1,
        Group = 2
    }
}
