/*
 * Maps each exported evaluation type to its display text, read from the project's Resources class,
 * so callers get the resource string rather than the enum identifier.
 */
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Properties;
using System;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension
{
    public static class TranslationUtils
    {
        public static string TranslateExportedEvaluationType(ExportedEvaluationType exportedEvaluationType)
        {
            switch (exportedEvaluationType)
            {
                case ExportedEvaluationType.CreditedTimesOverview:
                    return Resources.ExportedEvaluationType_CreditedTimeOverview;
                case ExportedEvaluationType.StaffDataReport:
                    return Resources.ExportedEvaluationType_StaffDataReport;
                case ExportedEvaluationType.TimeBalanceList:
                    return Resources.ExportedEvaluationType_TimeBalanceList;
                case ExportedEvaluationType.TimeAccountList:
                    return Resources.ExportedEvaluationType_TimeAccountList;
                case ExportedEvaluationType.StaffLeaveInfo:
                    return Resources.ExportedEvaluationType_StaffLeaveInfo;
                // Any enum value without a case, including an undefined integer cast to
                // ExportedEvaluationType, ends here and throws instead of returning null; a new
                // export type needs both a case and a matching resource string.
                default:
                    throw new NotSupportedException(string.Format("not implemented for {0}", exportedEvaluationType));
            }
        }
    }
}
