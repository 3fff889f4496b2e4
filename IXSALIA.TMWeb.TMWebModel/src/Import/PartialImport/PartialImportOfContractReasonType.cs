/*
 * Reasons a contract was imported only partly: its weekly schedule is missing (1) or cannot be
 * assigned (2).
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.PartialImport
{
    public enum PartialImportOfContractReasonType
    {
        AssignedWeeklyWorkScheduleIsNotExisting = 1,

        WeeklyWorkScheduleCannotBeAssigned = 2
    }
}
