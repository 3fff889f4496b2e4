/*
 * Time account list export parameters: the inherited Initiator and FileType plus the single
 * CalculationMonthDto to export.
 */
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList
{
    public partial class TimeAccountListExportParametersDto
        : BaseEvaluationExportParametersDto
    {
        public CalculationMonthDto Month
        {
            get;
            set;
        }
    }
}
