/*
 * Five exportable evaluation kinds, fixed at 1 through 5; zero is unnamed.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation
{
    public enum ExportedEvaluationType
    {
        CreditedTimesOverview = 1,
        StaffDataReport = 2,
        TimeBalanceList = 3,
        TimeAccountList = 4,
        StaffLeaveInfo = 5
    }
}
