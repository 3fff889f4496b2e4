/*
 * Calculates time account corrections. Variable, fixed, holiday, premium and automatic corrections
 * are each reduced to a TimeSpan, and CalculateTotalTimeAccountCorrection takes seven such
 * TimeSpans, one per correction kind, to give the overall correction. Holiday and premium
 * corrections take two steps: first a calculated DTO or list of DTOs is produced, then a TimeSpan
 * total is built from it.
 */
using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday.Premium;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// The premium step takes the premium definitions and a PremiumEvaluationDto, the type
    /// IPremiumCalculationCore.CalculateEvaluatedPremiums returns. The fixed correction takes a
    /// TimeSpan? previous-day balance, the type ITimeBalanceCalculationCore.CalculateBalance
    /// returns. The combined automatic method takes a TimeSpan? current balance plus lists of auto
    /// variable and auto fixed corrections. The single-item auto methods need a non-null TimeSpan,
    /// so a missing balance must be resolved before calling them. The included overtime correction
    /// works from the month's balance change without time account correction.
    /// </summary>
    public interface ITimeAccountCorrectionCalculationCore
    {
        // ----------------------------------------------------------------------
        public TimeSpan CalculateTotalVariableTimeAccountCorrection(IEnumerable<CalculationVariableTimeAccountCorrectionDto> variableTimeAccountCorrections);

        // ----------------------------------------------------------------------
        public TimeSpan CalculateTotalFixedTimeAccountCorrection(CalculationFixedTimeAccountCorrectionDto fixedTimeAccountCorrection, TimeSpan? balanceOfPreviousWorkingDay);

        // ----------------------------------------------------------------------
        public TimeSpan CalculateTotalHolidayTimeAccountCorrection(CalculatedHolidayTimeAccountCorrectionDto holidayTimeAccountCorrection);

        // ----------------------------------------------------------------------
        public CalculatedHolidayTimeAccountCorrectionDto CalculateHolidayTimeAccountCorrection(bool isWorkingDay, TimeSpan allocatedTimeOfWorkSchedule, TimeSpan? creditedTimeForAbsencesAndHolidays, WorkingDayHolidayAppraisalType workingDayHolidayAppraisal, IEnumerable<HolidayOfStaffDto> holidays, bool isHolidaySeenAsWorkingDay, CalculationBehaviourOnHolidayAsNonWorkingDayType calculationBehaviourOnHolidayAsWorkingDay);

        // ----------------------------------------------------------------------
        public IEnumerable<CalculatedPremiumTimeAccountCorrectionDto> CalculatePremiumTimeAccountCorrections(PremiumEvaluationDto premiumEvaluation, IEnumerable<PremiumDefinitionDto> premiumDefinitions);

        // ----------------------------------------------------------------------
        public TimeSpan CalculatePremiumTimeAccountCorrection(IEnumerable<CalculatedPremiumTimeAccountCorrectionDto> premiumTimeAccountCorrections);

        // ----------------------------------------------------------------------
        public CalculatedAutoFixedAndVariableTimeAccountCorrectionsDto CalculateAutoFixedAndVariableTimeAccountCorrection(TimeSpan? currentBalance, IEnumerable<CalculationAutoVariableTimeAccountCorrectionDto> autoVariableTimeAccountCorrections, IEnumerable<CalculationAutoFixedTimeAccountCorrectionDto> autoFixedTimeAccountCorrections);

        // ----------------------------------------------------------------------
        public CalculatedAutoVariableTimeAccountCorrectionDto CalculateAutoVariableTimeAccountCorrection(TimeSpan currentBalance, CalculationAutoVariableTimeAccountCorrectionDto autoVariableTimeAccountCorrectionToCalculate);

        // ----------------------------------------------------------------------
        public CalculatedAutoFixedTimeAccountCorrectionDto CalculateAutoFixedTimeAccountCorrection(TimeSpan currentBalance, CalculationAutoFixedTimeAccountCorrectionDto autoFixedTimeAccountCorrectionToCalculate);

        // ----------------------------------------------------------------------
        public CalculatedAutoIncludedOvertimeTimeAccountCorrectionsDto CalculateAutoIncludedOvertimeTimeAccountCorrection(TimeSpan balanceChangeOfMonthWithoutTimeAccountCorrection, IncludedOvertimeSettingsDto includedOvertimeSettings, CalculationAutoIncludedOvertimeTimeAccountCorrectionDto autoIncludedOvertimeTimeAccountCorrection);

        // ----------------------------------------------------------------------
        public TimeSpan CalculateTotalTimeAccountCorrection(TimeSpan variableTimeAccountCorrection, TimeSpan fixedTimeAccountCorrection, TimeSpan holidayTimeAccountCorrection, TimeSpan premiumTimeAccountCorrection, TimeSpan autoVariableTimeAccountCorrection, TimeSpan autoFixedTimeAccountCorrection, TimeSpan autoIncludedOvertimeTimeAccountCorrection);
    }
}
