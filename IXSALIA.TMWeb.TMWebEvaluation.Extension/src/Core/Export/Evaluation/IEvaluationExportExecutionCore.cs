using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.CreditedTimesOverview;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffDataReport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffLeaveInfo;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation
{
    /// <summary>
    /// Starts the background export for each evaluation type and returns its id before the work is
    /// done, so callers can track it. Every overload skips authentication and authorization checks,
    /// so callers must do them. The overloads that take dates run the calculation outside the
    /// request, so its figures may differ from state seen at request time. Credited times overview
    /// is the only evaluation with both a date-based and a month-range-based overload. The other
    /// evaluations take no period argument, so any period must travel inside their parameters
    /// object.
    /// </summary>
    public interface IEvaluationExportExecutionCore
    {
        #region Credited Times Overview

        /// <summary>
        /// Initiates the credited times overview export execution for all staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="dates">The chosen dates that determine which calculation month is used as the basis of the export.</param>
        /// <returns>The id of the export.</returns>
        long InitiateCreditedTimesOverviewForAllStaff(
            CreditedTimeOverviewExportParametersDto parameters,
            IDateFrame dates);

        /// <summary>
        /// Initiates the credited times overview export execution for all staff.
        /// NO Authentication/Authorization validation is done.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="calculationMonths">The chosen calculation months that determine which calculation months are used as the basis of the export.</param>
        /// <returns>The id of the export.</returns>
        long InitiateCreditedTimesOverviewForAllStaff(
            CreditedTimeOverviewExportParametersDto parameters,
            CalculationMonthRangeDto calculationMonths);

        /// <summary>
        /// Initiates the credited times overview export execution for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <param name="dates">The chosen dates that determine which calculation month is used as the basis of the export.</param>
        /// <returns>The id of the export.</returns>
        long InitiateCreditedTimesOverviewForSingleStaff(
            CreditedTimeOverviewExportParametersDto parameters,
            long staffId,
            IDateFrame dates);

        /// <summary>
        /// Initiates the credited times overview export execution for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <param name="calculationMonths">The chosen calculation months that determine which calculation months are used as the basis of the export.</param>
        /// <returns>The id of the export.</returns>
        long InitiateCreditedTimesOverviewForSingleStaff(
            CreditedTimeOverviewExportParametersDto parameters,
            long staffId,
            CalculationMonthRangeDto calculationMonths);

        /// <summary>
        /// Initiates the credited times overview export execution for all staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <param name="dates">The chosen dates that determine which calculation month is used as the basis of the export.</param>
        /// <returns>The id of the export.</returns>
        long InitiateCreditedTimesOverviewForStaffOfStaffGroup(
            CreditedTimeOverviewExportParametersDto parameters,
            long staffGroupId,
            IDateFrame dates);

        /// <summary>
        /// Initiates the credited times overview export execution for all staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <param name="calculationMonths">The chosen calculation months that determine which calculation months are used as the basis of the export.</param>
        /// <returns>The id of the export.</returns>
        long InitiateCreditedTimesOverviewForStaffOfStaffGroup(
            CreditedTimeOverviewExportParametersDto parameters,
            long staffGroupId,
            CalculationMonthRangeDto calculationMonths);

        #endregion

        #region Staff Data Report

        /// <summary>
        /// Initiates the staff data report export execution for all staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <returns>The id of the export.</returns>
        long InitiateStaffDataReportForAllStaffAsync(StaffDataReportExportParametersDto parameters);

        /// <summary>
        /// Initiates the staff data report export execution for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <returns>The id of the export.</returns>
        long InitiateStaffDataReportForSingleStaffAsync(StaffDataReportExportParametersDto parameters, long staffId);

        /// <summary>
        /// Initiates the staff data report export execution for all staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <returns>The id of the export.</returns>
        long InitiateStaffDataReportForStaffOfStaffGroupAsync(
            StaffDataReportExportParametersDto parameters,
            long staffGroupId);

        #endregion

        #region Time Balance List

        /// <summary>
        /// Initiates the time balance list export execution for all staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <returns>The id of the export.</returns>
        long InitiateTimeBalanceListForAllStaffAsync(TimeBalanceListExportParametersDto parameters);

        /// <summary>
        /// Initiates the time balance list export execution for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <returns>The id of the export.</returns>
        long InitiateTimeBalanceListForSingleStaffAsync(TimeBalanceListExportParametersDto parameters, long staffId);

        /// <summary>
        /// Initiates the time balance list export execution for all staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <returns>The id of the export.</returns>
        long InitiateTimeBalanceListForStaffOfStaffGroupAsync(
            TimeBalanceListExportParametersDto parameters,
            long staffGroupId);

        #endregion

        #region Time Account List

        /// <summary>
        /// Initiates the time account list export execution for all staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <returns>The id of the export.</returns>
        long InitiateTimeAccountListForAllStaffAsync(TimeAccountListExportParametersDto parameters);

        /// <summary>
        /// Initiates the time account list export execution for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <returns>The id of the export.</returns>
        long InitiateTimeAccountListForSingleStaffAsync(TimeAccountListExportParametersDto parameters, long staffId);

        /// <summary>
        /// Initiates the time account list export execution for all staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <returns>The id of the export.</returns>
        long InitiateTimeAccountListForStaffOfStaffGroupAsync(
            TimeAccountListExportParametersDto parameters,
            long staffGroupId);

        #endregion

        #region Staff Leave Info

        /// <summary>
        /// Initiates the staff leave info export execution for all staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <returns>The id of the export.</returns>
        long InitiateStaffLeaveInfoForAllStaffAsync(StaffLeaveInfoExportParametersDto parameters);

        /// <summary>
        /// Initiates the staff leave info export execution for a single staff.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffId">The id of the staff.</param>
        /// <returns>The id of the export.</returns>
        long InitiateStaffLeaveInfoForSingleStaffAsync(StaffLeaveInfoExportParametersDto parameters, long staffId);

        /// <summary>
        /// Initiates the staff leave info export execution for all staff of a certain staff group.
        /// NO Authentication/Authorization validation is done.
        /// CAUTION: The export is created asynchronously in a background job, not within this request.
        /// Therefore calculation is not done atomically here.
        /// </summary>
        /// <param name="parameters">The parameters for executing the export.</param>
        /// <param name="staffGroupId">The id of the staff group.</param>
        /// <returns>The id of the export.</returns>
        long InitiateStaffLeaveInfoForStaffOfStaffGroupAsync(
            StaffLeaveInfoExportParametersDto parameters,
            long staffGroupId);

        #endregion
    }
}
