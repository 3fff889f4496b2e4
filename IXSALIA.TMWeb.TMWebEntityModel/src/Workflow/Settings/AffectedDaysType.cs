/*
 * Chooses a single day or a period; zero matches neither member.
 */
namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.Settings
{
    public enum AffectedDaysType
    {
        One = 1,
        Period = 2
    }
}
