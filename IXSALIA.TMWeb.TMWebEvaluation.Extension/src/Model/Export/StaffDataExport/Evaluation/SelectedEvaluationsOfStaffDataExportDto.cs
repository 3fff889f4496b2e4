/*
 * Chosen evaluations for a staff data export; a null member means that evaluation is not selected.
 * The computed flags derive what to generate from those null checks.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Evaluation
{
    public class SelectedEvaluationsOfStaffDataExportDto
    {
        public SelectCalculationMonthForEvaluationDto TimeBalanceList
        {
            get;
            set;
        }

        public SelectCalculationMonthForEvaluationDto TimeAccountInformation
        {
            get;
            set;
        }

        public SelectYearForEvaluationDto LeaveInformation
        {
            get;
            set;
        }

        /// <summary>
        /// True if any of the three is set. Example: only LeaveInformation set gives true here,
        /// false for the time balance list and true for leave information. TimeAccountInformation
        /// has no flag of its own and only feeds this one.
        /// </summary>
        public bool ShouldGenerateStaffInfo => this.TimeBalanceList != null || this.TimeAccountInformation != null || this.LeaveInformation != null;

        public bool ShouldGenerateTimeBalanceList => this.TimeBalanceList != null;

        public bool ShouldGenerateLeaveInformation => this.LeaveInformation != null;
    }
}
