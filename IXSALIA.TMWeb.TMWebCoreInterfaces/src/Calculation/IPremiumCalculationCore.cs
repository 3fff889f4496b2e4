/*
 * Evaluates premiums for a working day. CalculateEvaluatedPremiums takes one
 * PremiumCalculationBaseDto and returns a PremiumEvaluationDto. Separate per-definition methods
 * evaluate time-span based, overtime, period-dependent, holiday and working-day total time
 * premiums, each into a PremiumDefinitionEvaluationDto. CalculatePremiumBase yields a TimeSpan
 * that fits the premiumBase parameter of CalculatePremium, which also takes a double
 * percentalPremium.
 */
using System;
using System.Collections.Generic;

using Itenso.TimePeriod;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.Calculation;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime.Evaluation;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// The parameters set an order among the per-definition methods. Holiday premium evaluations
    /// are inputs to the period-dependent, overtime and working-day total time methods, and
    /// period-dependent evaluations are inputs to the overtime method. So when real results are
    /// passed, holiday premiums come first and overtime premiums last. Only the time-span based and
    /// holiday methods take no earlier evaluations, and each per-definition method takes
    /// restrictPremiumBasesToCreditedWorkingTime.
    /// </summary>
    public interface IPremiumCalculationCore
    {
        // ----------------------------------------------------------------------
        TimeSpan CalculatePremium(TimeSpan premiumBase, double percentalPremium);

        // ----------------------------------------------------------------------
        TimeSpan CalculatePremiumBase(TimeSpan premiumBaseBeforeAdjustment, TimeSpan totalAdjustment);

        // ----------------------------------------------------------------------
        PremiumDefinitionEvaluationDto CalculateTimeSpanBasedPremium(DefinedTimeSpanBasedPremiumDto definedTimeSpanBasedPremium, DayOfWeek dayOfWeek, TimeSpan timeSpan, TimeSpan totalTime, bool restrictPremiumBasesToCreditedWorkingTime);

        // ----------------------------------------------------------------------
        PremiumEvaluationDto CalculateEvaluatedPremiums(PremiumCalculationBaseDto calculationBase);

        // ----------------------------------------------------------------------
        PremiumDefinitionEvaluationDto CalculateOvertimePremiumEvaluation(DefinedOvertimePremiumDto definedOvertimePremium, DayOfWeek dayOfWeek, TimeSpan totalOvertime, TimeSpan totalOvertimeByConsideringAbsence, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations, IEnumerable<PremiumDefinitionEvaluationDto> periodDependentPremiumEvaluations);

        // ----------------------------------------------------------------------
        PremiumDefinitionEvaluationDto CalculatePeriodDependentPremiumEvaluation(DefinedPeriodDependentPremiumDto definedPeriodDependentPremium, Date date, ITimeFrameEnumeration creditedWorkingTimes, ITimeFrameEnumeration bookedWorkingTimes, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations);

        // ----------------------------------------------------------------------
        PremiumDefinitionEvaluationDto CalculateHolidayPremiumEvaluation(DefinedHolidayPremiumDto definedHolidayPremium, Date date, ITimeFrameEnumeration creditedWorkingTimes, IEnumerable<HolidayOfStaffDto> holidays, TimeSpan allocatedTime, TimeSpan holidayTimeAccountCorrection, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime);

        // ----------------------------------------------------------------------
        PremiumDefinitionEvaluationDto CalculateWorkingDayTotalTimePremiumEvaluation(DefinedWorkingDayTotalTimePremiumDto definedWorkingDayTotalTimePremiumDto, DayOfWeek dayOfWeek, TimeSpan totalTime, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations);
    }
}
