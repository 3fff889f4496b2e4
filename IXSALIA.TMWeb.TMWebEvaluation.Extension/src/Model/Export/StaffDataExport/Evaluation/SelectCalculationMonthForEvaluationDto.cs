/*
 * Wraps one CalculationMonthDto; a non-null wrapper marks its evaluation as selected.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Evaluation
{
    public class SelectCalculationMonthForEvaluationDto
    {
        public CalculationMonthDto CalculationMonth
        {
            get;
            set;
        }
    }
}
