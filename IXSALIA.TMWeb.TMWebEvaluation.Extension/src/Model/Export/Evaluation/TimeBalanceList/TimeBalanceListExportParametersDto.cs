/*
 * Time balance list export parameters, which take a range of calculation months instead of one
 * month.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeBalanceList
{
    public class TimeBalanceListExportParametersDto
        : BaseEvaluationExportParametersDto
    {
        public CalculationMonthRangeDto CalculationMonths
        {
            get;
            set;
        }
    }
}
