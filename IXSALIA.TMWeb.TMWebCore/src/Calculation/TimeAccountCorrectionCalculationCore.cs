/*
 * Computes the separate kinds of time-account correction for one working day (manual variable and
 * fixed entries, holiday credits, premiums, and automatic variable, fixed and included-overtime
 * corrections), and CalculateTotalTimeAccountCorrection adds them into a single TimeSpan. The
 * class holds no state, so each method depends only on its arguments. A negative result lowers the
 * staff member's balance and a positive one raises it.
 * CalculateAutoFixedAndVariableTimeAccountCorrection is the entry point for the automatic variable
 * and fixed rules: it passes the current balance to the two single-rule methods and totals what
 * they return.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday.Premium;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Linq;

using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;

#endregion USING DIRECTIVES

namespace IXSALIA.TMWeb.TMWebCore.Calculation
{
    public class TimeAccountCorrectionCalculationCore : ITimeAccountCorrectionCalculationCore
    {
        #region CTORS

        public TimeAccountCorrectionCalculationCore()
        {
        }

        #endregion
        #region PUBLIC METHODS

        /// <summary>
        /// Adds up the CreditedHours of every entry; a null or empty sequence gives zero.
        /// </summary>
        public TimeSpan CalculateTotalVariableTimeAccountCorrection(IEnumerable<CalculationVariableTimeAccountCorrectionDto> variableTimeAccountCorrections)
        {
            if (variableTimeAccountCorrections == null)
                return TimeSpan.Zero;

            TimeSpan calculatedValue = TimeSpan.Zero;
            foreach (var variableTimeAccountCorrection in variableTimeAccountCorrections)
            {
                calculatedValue = calculatedValue + variableTimeAccountCorrection.CreditedHours;
            }
            return calculatedValue;
        }

        public TimeSpan CalculateTotalFixedTimeAccountCorrection(CalculationFixedTimeAccountCorrectionDto fixedTimeAccountCorrection,
            TimeSpan? balanceOfPreviousWorkingDay)
        {
            if (fixedTimeAccountCorrection == null)
                return TimeSpan.Zero;

            // The result is whatever sets the balance to FixedBalance, e.g. FixedBalance 10:00
            // with a previous balance of 12:30 gives -2:30. If there is no previous balance it
            // counts as zero, so the whole FixedBalance is credited.
            var calculatedValue = fixedTimeAccountCorrection.FixedBalance - (balanceOfPreviousWorkingDay ?? TimeSpan.Zero);
            return calculatedValue;
        }

        public TimeSpan CalculateTotalHolidayTimeAccountCorrection(CalculatedHolidayTimeAccountCorrectionDto
            holidayTimeAccountCorrection)
        {
            // A missing correction, such as the null that CalculateHolidayTimeAccountCorrection
            // returns, counts as zero here.
            return holidayTimeAccountCorrection?.Value ?? TimeSpan.Zero;
        }

        public CalculatedHolidayTimeAccountCorrectionDto CalculateHolidayTimeAccountCorrection(bool isWorkingDay,
            TimeSpan allocatedTimeOfWorkSchedule,
            TimeSpan? creditedTimeForAbsencesAndHolidays,
            WorkingDayHolidayAppraisalType workingDayHolidayAppraisal,
            IEnumerable<HolidayOfStaffDto> holidays,
            bool isHolidaySeenAsWorkingDay,
            CalculationBehaviourOnHolidayAsNonWorkingDayType calculationBehaviourOnHolidayAsWorkingDay)
        {
            // No holiday correction is produced unless all four hold: it is a working day, the
            // holiday is not treated as a working day, the behaviour is
            // GenerateTimeAccountCorrection, and the appraisal is not None.
            if (!isWorkingDay || isHolidaySeenAsWorkingDay || calculationBehaviourOnHolidayAsWorkingDay != CalculationBehaviourOnHolidayAsNonWorkingDayType.GenerateTimeAccountCorrection || workingDayHolidayAppraisal == WorkingDayHolidayAppraisalType.None)
            {
                return null;
            }
            // With no holidays the DTO gets an empty definition list rather than null.
            var holidayDefinitions = holidays?.Select(x => x.Definition).ToList();

            var holidayDefinitionsToSet = holidayDefinitions ?? Enumerable.Empty<HolidayDefinitionDto>();
            // Berücksichtigung von Teiltagsabwesenheiten bei Feiertagen am vollen Arbeitstag
            // z.B. Besonderer Anlass von 1 Std.  
            // Um auf die geforderte Arbeitszeit des Arbeitszeitmodells zu kommen, wird 6Std. gutgeschrieben
            // Wenn allocatedTimeOfWorkSchedule == 0, dann Nutze die creditedTimeForAbsencesAndHolidays für die Berechnung.
            TimeSpan correctionTimeSpan = !allocatedTimeOfWorkSchedule.Equals(TimeSpan.Zero) ? allocatedTimeOfWorkSchedule : creditedTimeForAbsencesAndHolidays ?? allocatedTimeOfWorkSchedule;
            // The base amount is the work schedule's allocated time. If that is zero, the credited
            // absence/holiday time is used, and if that is also missing, zero.
            switch (workingDayHolidayAppraisal)
            {
                // Unreachable, since None already returned null above; kept so every enum
                // value is handled.
                case WorkingDayHolidayAppraisalType.None:
                    throw new NotSupportedException();
                case WorkingDayHolidayAppraisalType.Half:
                    // The tick count is halved and then rounded with mode Down and unit Minute,
                    // e.g. a base of 8:15 halves to 4:07:30 before rounding.
                    return new CalculatedHolidayTimeAccountCorrectionDto
                    {
                        Value = TimeSpanUtils.Round(TimeSpan.FromTicks(correctionTimeSpan.Ticks / 2), TimeSpanRoundingModeType.Down, TimeSpanRoundingUnitType.Minute),
                        HolidayDefinitions = holidayDefinitionsToSet
                    };
                case WorkingDayHolidayAppraisalType.Full:
                    return new CalculatedHolidayTimeAccountCorrectionDto
                    {
                        // Hohe Teilzeitkraft arbeitet an einem Tag an dem ein gesetzlicher Feiertag ist
                        //Arbeitszeit laut Zeitwirtschaftsplan	4:15	
                        //Raster AZM	8:00 (8 Std.)

                        //Die Feiertagsarbeitszeit soll auf 8 Std. hochgeschrieben werden.
                        Value = correctionTimeSpan,
                        HolidayDefinitions = holidayDefinitionsToSet
                    };
                // Any enum value added later throws until it gets its own case here.
                default:
                    throw new NotSupportedException();
            }
        }

        public IEnumerable<CalculatedPremiumTimeAccountCorrectionDto> CalculatePremiumTimeAccountCorrections(
            PremiumEvaluationDto premiumEvaluation,
            IEnumerable<PremiumDefinitionDto> premiumDefinitions)
        {
            // Both arguments must be non-null.
            CheckUtils.EnsureNotNull(premiumEvaluation, premiumDefinitions);

            // An evaluation produces an entry only if it is flagged IsConsideredInTimeAccount and
            // has a premium above zero. Each entry is paired with the definition whose Id matches,
            // and First throws InvalidOperationException if none matches. The query is deferred,
            // so that lookup happens, and may throw, only when the result is enumerated, and it
            // runs again on every enumeration.
            return premiumEvaluation.DefinitionEvaluations.Where(definitionEvaluation => definitionEvaluation.IsConsideredInTimeAccount).Where(definitionEvaluation => definitionEvaluation.Premium > TimeSpan.Zero).Select(definitionEvaluation => new CalculatedPremiumTimeAccountCorrectionDto
            {
                Value = definitionEvaluation.Premium,
                PremiumDefinition = premiumDefinitions.First(premiumDefinition => premiumDefinition.Id == definitionEvaluation.PremiumDefinitionId)
            });
        }

        public TimeSpan CalculatePremiumTimeAccountCorrection(
            IEnumerable<CalculatedPremiumTimeAccountCorrectionDto> premiumTimeAccountCorrections)
        {
            CheckUtils.EnsureNotNull(premiumTimeAccountCorrections);

            // The total is the sum of each correction's Value; the sequence must be non-null.
            return premiumTimeAccountCorrections.Sum(timeAccountCorrection => timeAccountCorrection.Value);
        }

        public CalculatedAutoFixedAndVariableTimeAccountCorrectionsDto CalculateAutoFixedAndVariableTimeAccountCorrection(
            TimeSpan? currentBalance,
            IEnumerable<CalculationAutoVariableTimeAccountCorrectionDto> autoVariableTimeAccountCorrections,
            IEnumerable<CalculationAutoFixedTimeAccountCorrectionDto> autoFixedTimeAccountCorrections)
        {
            // wenn es für diese Arbeitsvorgangsklasse keinen Saldowert gibt, dann kann es auch keine Korrektur geben.
            if (!currentBalance.HasValue)
            {
                // With no balance the returned DTO keeps all its default property values.
                return new CalculatedAutoFixedAndVariableTimeAccountCorrectionsDto();
            }

            // Only the first rule in each list is used and any further entries are ignored. The
            // lists are only read when a balance exists, and a null list would then make
            // FirstOrDefault throw ArgumentNullException.
            var autoVariableTimeAccountCorrection =
                autoVariableTimeAccountCorrections.FirstOrDefault();
            IEnumerable<CalculatedAutoVariableTimeAccountCorrectionDto>
                calculatedAutoVariableTimeAccountCorrection;
            if (autoVariableTimeAccountCorrection != null)
            {
                // The single result goes through ToEnumerable so that both branches give a
                // sequence, which the Sum calls below can total.
                calculatedAutoVariableTimeAccountCorrection =
                    CalculateAutoVariableTimeAccountCorrection(
                        currentBalance.Value,
                        autoVariableTimeAccountCorrection)
                        .ToEnumerable();
            }
            else
            {
                calculatedAutoVariableTimeAccountCorrection = Enumerable.Empty<CalculatedAutoVariableTimeAccountCorrectionDto>();
            }


            var autoFixedTimeAccountCorrection =
                autoFixedTimeAccountCorrections.FirstOrDefault();
            IEnumerable<CalculatedAutoFixedTimeAccountCorrectionDto> calculatedAutoFixedTimeAccountCorrection;
            if (autoFixedTimeAccountCorrection != null)
            {
                calculatedAutoFixedTimeAccountCorrection =
                    CalculateAutoFixedTimeAccountCorrection(
                        currentBalance.Value, autoFixedTimeAccountCorrection)
                        .ToEnumerable();
            }
            else
            {
                calculatedAutoFixedTimeAccountCorrection =
                    Enumerable.Empty<CalculatedAutoFixedTimeAccountCorrectionDto>();
            }
            // The Calculated… sequences keep the per-rule details, and the matching TimeSpan
            // properties hold their summed CreditedTimes for the overall total.
            return new CalculatedAutoFixedAndVariableTimeAccountCorrectionsDto()
            {
                CalculatedAutoVariableTimeAccountCorrections = calculatedAutoVariableTimeAccountCorrection,
                AutoVariableTimeAccountCorrection = calculatedAutoVariableTimeAccountCorrection.Sum(x=>x.CreditedTimes),
                CalculatedAutoFixedTimeAccountCorrections = calculatedAutoFixedTimeAccountCorrection,
                AutoFixedTimeAccountCorrection = calculatedAutoFixedTimeAccountCorrection.Sum(x=>x.CreditedTimes)
            };
        }

        public CalculatedAutoVariableTimeAccountCorrectionDto
            CalculateAutoVariableTimeAccountCorrection(TimeSpan currentBalance,
            CalculationAutoVariableTimeAccountCorrectionDto autoVariableTimeAccountCorrectionToCalculate)
        {
            CheckUtils.EnsureNotNull(autoVariableTimeAccountCorrectionToCalculate);

            // Stays zero when the definition value is negative or the balance is at or below the
            // upper bound, the first branch below.
            TimeSpan creditedTimes = TimeSpan.Zero;

            // Wenn die ganze Korrektur berechnet hat, dann setzen wir, den Gutschriftswert
            // auf null;
            if (autoVariableTimeAccountCorrectionToCalculate.DefinitionValue < TimeSpan.Zero ||
                (autoVariableTimeAccountCorrectionToCalculate.UpperBalanceBound.HasValue &&
                autoVariableTimeAccountCorrectionToCalculate.UpperBalanceBound >= currentBalance))
            {

            }
            else
            {


                // The full definition value is credited as a deduction.
                var negativeDefinitionValue = autoVariableTimeAccountCorrectionToCalculate.DefinitionValue.Negate();
                creditedTimes = negativeDefinitionValue;

                if (autoVariableTimeAccountCorrectionToCalculate.LowerBalanceBound.HasValue)
                {
                    // This keeps the deduction from pushing the balance below the lower bound.
                    // E.g. definition 2:00, balance 5:00, lower bound 4:00: Max(-2:00, -1:00)
                    // gives -1:00. With a balance of 3:00 the bound difference is +1:00, which the
                    // next cap cuts to zero.
                    var maximumCreditedTimes = autoVariableTimeAccountCorrectionToCalculate.LowerBalanceBound.Value - currentBalance;
                    creditedTimes = TimeSpanUtils.Max(creditedTimes, maximumCreditedTimes);
                }

                //60 - 24 => Braucht 36, ist aber nur -24 im Saldo!
                //Soll kann nur die Daten berücksichtigen, die auch im Saldo vorhanden sind.
                //Daher setzen wir hier die Berechnung auf Null, sofern alle Daten schon in dne Überstunden sind.
                creditedTimes = TimeSpanUtils.Min(creditedTimes, TimeSpan.Zero);
            }
            return new CalculatedAutoVariableTimeAccountCorrectionDto()
            {
                Id = autoVariableTimeAccountCorrectionToCalculate.Id,
                CreditedTimes = creditedTimes,
                StaffId = autoVariableTimeAccountCorrectionToCalculate.StaffId,
                WorkingDay = autoVariableTimeAccountCorrectionToCalculate.WorkingDay
            };
        }

        public CalculatedAutoFixedTimeAccountCorrectionDto
            CalculateAutoFixedTimeAccountCorrection(TimeSpan currentBalance,
            CalculationAutoFixedTimeAccountCorrectionDto autoFixedTimeAccountCorrectionToCalculate)
        {
            CheckUtils.EnsureNotNull(autoFixedTimeAccountCorrectionToCalculate);

            TimeSpan creditedTimes;

            // A balance at or below the upper bound is left unchanged. With no upper bound set, a
            // correction is always calculated.
            if (autoFixedTimeAccountCorrectionToCalculate.UpperBalanceBound.HasValue && autoFixedTimeAccountCorrectionToCalculate.UpperBalanceBound >= currentBalance)
            {
                //Saldo ist kleiner als Verrechnungswert. Wir verrechnen nicht.
                creditedTimes = TimeSpan.Zero;
            }
            else
            {
                //Wenn der Saldo kleiner oder Gleich dem komplett Abrechenbartem Saldo ist, wird nichts abgerechnet.
                  
                creditedTimes = autoFixedTimeAccountCorrectionToCalculate.DefinitionValue - currentBalance;
                //Flag on Includig Negative Balance Values is not yet in the specification but we need it for the hundred % sick days
                if (!autoFixedTimeAccountCorrectionToCalculate.IncludingNegativeValues)
                {
                    // The correction moves the balance to the definition value, e.g. definition
                    // 6:00 with balance 10:00 gives -4:00. When the balance is below the
                    // definition value the difference is positive, e.g. balance 4:00 gives +2:00.
                    // That positive difference is cut to zero unless IncludingNegativeValues is
                    // set.
                    creditedTimes = TimeSpanUtils.Min(creditedTimes, TimeSpan.Zero);
                }
            }

            return new CalculatedAutoFixedTimeAccountCorrectionDto()
            {
                Id = autoFixedTimeAccountCorrectionToCalculate.Id,
                CreditedTimes = creditedTimes,
                StaffId = autoFixedTimeAccountCorrectionToCalculate.StaffId,
                WorkingDay = autoFixedTimeAccountCorrectionToCalculate.WorkingDay
            };
        }

        public CalculatedAutoIncludedOvertimeTimeAccountCorrectionsDto
            CalculateAutoIncludedOvertimeTimeAccountCorrection(
            TimeSpan balanceChangeOfMonthWithoutTimeAccountCorrection,
            IncludedOvertimeSettingsDto includedOvertimeSettings,
            CalculationAutoIncludedOvertimeTimeAccountCorrectionDto
                autoIncludedOvertimeTimeAccountCorrection)
        {

            // Remains zero when the month's balance change is zero or negative. In that case
            // includedOvertimeSettings is never read.
            TimeSpan creditedTimes = TimeSpan.Zero;

            //if balance change > 0, then this is a positive balance and therefore we correct the negative balance with a fixed value until
            //balance is zero.
            if (balanceChangeOfMonthWithoutTimeAccountCorrection > TimeSpan.Zero)
            {
                //wenn balance change größer als include_overtime ist dann müssen wir nur die include_overtime abrechnen, damit der Saldo auf Null gestellt wird.
                //WennWerte größer wären, dann wären wir schon in den Überstunden der aktuellen Periode.
                creditedTimes = TimeSpanUtils.Min(balanceChangeOfMonthWithoutTimeAccountCorrection, includedOvertimeSettings.Value);
                // The month's gain is deducted up to the included-overtime value, e.g. a change of
                // 12:00 with an included value of 10:00 gives -10:00, while a change of 3:00 gives
                // -3:00.
                creditedTimes = creditedTimes.Negate();
            }

            // autoIncludedOvertimeTimeAccountCorrection is dereferenced here on every path, so it
            // must be non-null.
            var calculatedAutoIncludedOvertimeTimeAccountCorrection = new CalculatedAutoIncludedOvertimeTimeAccountCorrectionDto()
            {
                Id = autoIncludedOvertimeTimeAccountCorrection.Id,
                StaffId = autoIncludedOvertimeTimeAccountCorrection.StaffId,
                WorkingDay = autoIncludedOvertimeTimeAccountCorrection.WorkingDay,
                CreditedTimes = creditedTimes
            };


            return new CalculatedAutoIncludedOvertimeTimeAccountCorrectionsDto()
            {
                AutoIncludedOvertimeTimeAccountCorrection = calculatedAutoIncludedOvertimeTimeAccountCorrection?.CreditedTimes ?? TimeSpan.Zero,
                CalculatedCorrection = calculatedAutoIncludedOvertimeTimeAccountCorrection
            };
        }

        public TimeSpan CalculateTotalTimeAccountCorrection(
            TimeSpan variableTimeAccountCorrection,
            TimeSpan fixedTimeAccountCorrection,
            TimeSpan holidayTimeAccountCorrection,
            TimeSpan premiumTimeAccountCorrection,
            TimeSpan autoVariableTimeAccountCorrection,
            TimeSpan autoFixedTimeAccountCorrection,
            TimeSpan autoIncludedOvertimeTimeAccountCorrection)
        {
            // Every kind is simply added, so a deduction passed as a negative TimeSpan offsets a
            // credit.
            return variableTimeAccountCorrection + fixedTimeAccountCorrection + holidayTimeAccountCorrection +
                premiumTimeAccountCorrection +
                autoVariableTimeAccountCorrection + autoFixedTimeAccountCorrection +
                autoIncludedOvertimeTimeAccountCorrection;
        }

        #endregion
    }
}
