/*
 * The seniority due date falls at the beginning (1) or the end (2) of the relevant year.
 */
namespace IXSALIA.TMWeb.TMWebModel.Leave
{
    public enum StaffSeniorityDueDateType
    {
        BeginOfRelevantYear = 1,

        EndOfRelevantYear = 2
    }
}
