using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Calculation
{
    /// <summary>
    /// Core for wage type handling.
    /// </summary>
    public interface IWageTypeCalculationCore
    {
        /// <summary>
        /// Calculates the <see cref="TimeSpan"/> evaluation of <paramref name="timeSpanWageType"/>
        /// through using <paramref name="evaluatedWorkingDays"/> of whole month (including any additional days out of the month).
        /// </summary>
        EvaluatedTimeSpanWageTypeDto CalculateTimeSpanWageTypeForMonth(TimeSpanWageTypeForCalculationDto timeSpanWageType, IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays);

        /// <summary>
        /// Maps the <see cref="TimeSpan"/> calculation result of <paramref name="evaluatedWorkingDay"/>
        /// for given <paramref name="calculationResultType"/>.
        /// </summary>
        TimeSpan MapTimeSpanCalculationResultToTimeSpanEvaluation(EvaluatedWorkingDayDto evaluatedWorkingDay, TimeSpanCalculationResultType calculationResultType);

        /// <summary>
        /// Maps the <see cref="TimeSpan"/> calculation value of the <paramref name="evaluatedWorkingDay"/>
        /// with given <paramref name="absenceCauseId"/>.
        /// </summary>
        TimeSpan MapAbsenceCauseToTimeSpanEvaluation(EvaluatedWorkingDayDto evaluatedWorkingDay, long absenceCauseId);

        /// <summary>
        /// Maps the <see cref="TimeSpan"/> evaluation of the <paramref name="evaluatedWorkingDay"/>
        /// with given <paramref name="premiumDefinitionId"/> through matching <paramref name="evaluationType"/>.
        /// </summary>
        TimeSpan MapPremiumDefinitionToTimeSpanEvaluation(EvaluatedWorkingDayDto evaluatedWorkingDay, long premiumDefinitionId, PremiumDefinitionComponentEvaluationType evaluationType);

        /// <summary>
        /// Calculates the <see cref="double"/> evaluation of <paramref name="dayWageTypeForCalculation"/>
        /// through using <paramref name="evaluatedWorkingDays"/> of whole month (including any additional days out of the month).
        /// </summary>
        EvaluatedDayWageTypeDto CalculateDayWageTypeForMonth(DayWageTypeForCalculationDto dayWageTypeForCalculation, IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays);

        /// <summary>
        /// Maps the <see cref="double"/> <paramref name="calculationResultType"/> of <paramref name="evaluatedWorkingDay"/>.
        /// </summary>
        double MapDayCalculationResultToDayEvaluation(EvaluatedWorkingDayDto evaluatedWorkingDay, DayCalculationResultType calculationResultType);

        /// <summary>
        /// Maps the <see cref="double"/> calculation value of the <paramref name="evaluatedWorkingDay"/>
        /// with given <paramref name="absenceCauseId"/>.
        /// </summary>
        double MapAbsenceCauseToDayEvaluation(EvaluatedWorkingDayDto evaluatedWorkingDay, long absenceCauseId);

        /// <summary>
        /// Maps the <see cref="double"/> evaluation of the <paramref name="evaluatedWorkingDay"/>
        /// with given <paramref name="premiumDefinitionId"/> through matching <paramref name="evaluationType"/>.
        /// </summary>
        double MapPremiumDefinitionToDayEvaluation(EvaluatedWorkingDayDto evaluatedWorkingDay, long premiumDefinitionId, PremiumDefinitionComponentEvaluationType evaluationType);
    }
}
