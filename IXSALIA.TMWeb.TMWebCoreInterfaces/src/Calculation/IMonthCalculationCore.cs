/*
 * Evaluates a month. CalculateMonth turns a MonthCalculationBaseDto into an EvaluatedMonthDto. The
 * other members aggregate a sequence of EvaluatedWorkingDayDto into month totals: total, booked,
 * absence, allocated, break, correction and mandatory overtime times, summed premiums and the
 * balance change. Some results feed others. Total time and absence time fit
 * CalculateTotalTimeWithAbsenceTimeOfMonth, and its result together with the allocated time fits
 * CalculateCarryOverWorkingTime.
 */
using Itenso.TimePeriod;

using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// Each aggregate over working days returns a plain TimeSpan, with two exceptions.
    /// CalculatePremiumEvaluations returns a SummedPremiumEvaluationDto.
    /// CalculateTotalBalanceChange returns TimeSpan? and is the only one that also takes a
    /// MonthChronologicalStateType, so callers must handle a missing value there. The two combining
    /// methods, CalculateTotalTimeWithAbsenceTimeOfMonth and CalculateCarryOverWorkingTime, take
    /// TimeSpans that have already been computed rather than working days.
    /// </summary>
    public interface IMonthCalculationCore
    {
        // ----------------------------------------------------------------------
        EvaluatedMonthDto CalculateMonth(MonthCalculationBaseDto calculationBase);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalTimeOfTimeBookingPairsOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalBookedWorkingTimes(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalBookedWorkingTimesDeduction(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalOfficialAbsenceTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalAbsenceTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalTimeAccountCorrectionOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalBreaksTimeCorrectionOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalBreaksTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalAllocatedTimeOfMonth(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalTimeWithAbsenceTimeOfMonth(TimeSpan totalTimeOfMonth, TimeSpan totalAbsenceTimeOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateCarryOverWorkingTime(TimeSpan totalTimeWithAbsenceTimeOfMonth, TimeSpan totalAllocatedTimeOfMonth);

        // ----------------------------------------------------------------------
        SummedPremiumEvaluationDto CalculatePremiumEvaluations(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan? CalculateTotalBalanceChange(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth, MonthChronologicalStateType monthState);

        // ----------------------------------------------------------------------
        public TimeSpan CalculateTotalWorkingTimesCorrectionDueToWorkingTimePeriodViolations(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDaysOfMonth);

        // ----------------------------------------------------------------------
        TimeSpan CalculateTotalMandatoryOvertime(IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays);
    }
}
