#region Using statements
// Namespaces

using System;
using System.Collections.Generic;

using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Premium;

#endregion

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model
{
    /// <summary>
    /// Dto for credited time overview evaluation
    /// </summary>
    public class CreditedTimeOverviewDto
    {
        /// <summary>
        /// The staff that these evaluated credited times relate to
        /// </summary>
        public StaffDto Staff { get; }

        /// <summary>
        /// The period of time that these credited times relate to
        /// </summary>
        public IDateFrame WorkingDays { get; }

        /// <summary>
        /// Get the evaluated credited times for the set range (can be less then <see cref="WorkingDays"/> when not set and <see cref="TotalPremium"/>
        /// </summary>
        /// <param name="staff">the staff to get the credited times for</param>
        /// <param name="workingDays">the period of working days</param>
        /// <exception cref="ArgumentNullException">if staff or workingDays is <c>null</c></exception>
        public CreditedTimeOverviewDto(StaffDto staff, IDateFrame workingDays)
        {
            // Staff and WorkingDays have no setters and stay fixed. Every total starts at
            // TimeSpan.Zero and IsValid starts as true, so an overview with no imported days is
            // valid and all zero.
            CheckUtils.EnsureNotNull(staff, workingDays);

            this.Staff = staff;
            this.WorkingDays = workingDays;
        }



        /// <summary>
        /// The total of all evaluated working days TotalTime
        /// </summary>
        public TimeSpan TotalTime { get; set; }

        /// <summary>
        /// The total of all evaluated working days total time of time booking pairs
        /// </summary>
        public TimeSpan TotalTimeOfTimeBookingPairs { get; set; }

        /// <summary>
        /// The total of all evaluated working days total official absence time
        /// </summary>
        public TimeSpan TotalOfficialAbsenceTime { get; set; }

        /// <summary>
        /// The total booked breaks time
        /// </summary>
        public TimeSpan TotalBookedBreaksTime { get; set; }

        /// <summary>
        /// The total breaks time correction of all evaluated working days for the time period
        /// </summary>
        public TimeSpan TotalBreaksTimeCorrection { get; set; }

        /// <summary>
        /// The total of all evaluated working days TotalBreaksTime
        /// </summary>
        public TimeSpan TotalBreaksTime { get; set; }

        /// <summary>
        /// The total of all evaluated working days AllocatedTime
        /// </summary>
        public TimeSpan TotalAllocatedTime { get; set; }

        /// <summary>
        /// The total of all evaluated working days AbsenceTime
        /// </summary>
        public TimeSpan TotalAbsenceTime { get; set; }

        /// <summary>
        /// The total of all evaluated working days TotalTimeWithAbsenceTime
        /// </summary>
        public TimeSpan TotalTimeWithAbsenceTime { get; set; }

        /// <summary>
        /// The total of all evaluated working days Validity and the sum <see cref="WorkingDayEvaluationDto.Abstractions.WorkingDayEvaluationUtils.TimeSpanForCarrying"/>
        /// </summary>
        public TimeSpan CarryOverWorkingTime { get; set; }

        /// <summary>
        /// The total of all evaluated working days VariableTimeAccountCorrection
        /// </summary>
        public TimeSpan TotalVariableTimeAccountCorrection { get; set; }

        /// <summary>
        /// The total of all evaluated working days FixedTimeAccountCorrection
        /// </summary>
        public TimeSpan TotalFixedTimeAccountCorrection { get; set; }

        /// <summary>
        /// Sum of each valid day's auto included overtime correction; a day without that calculated
        /// correction adds zero.
        /// </summary>
        public TimeSpan TotalAutoIncludedOvertimeTimeAccountCorrection { get; set; }

        /// <summary>
        /// The total of all evaluated working days HolidayTimeAccountCorrection
        /// </summary>
        public TimeSpan TotalHolidayTimeAccountCorrection { get; set; }

        /// <summary>
        /// The total of all evaluated working days PremiumTimeAccountCorrection
        /// </summary>
        public TimeSpan TotalPremiumTimeAccountCorrection { get; set; }

        /// <summary>
        /// The total of all evaluated working days AutoFixedAndVariableTimeAccountCorrection.AutoVariableTimeAccountCorrection
        /// </summary>
        public TimeSpan TotalAutoVariableTimeAccountCorrection { get; set; }

        /// <summary>
        /// The total of all evaluated working days AutoFixedAndVariableTimeAccountCorrection.AutoFixedTimeAccountCorrection
        /// </summary>
        public TimeSpan TotalAutoFixedTimeAccountCorrection { get; set; }

        /// <summary>
        /// All variable time account corrections of all evaluated working days for the time period
        /// </summary>
        public IEnumerable<VariableTimeAccountCorrectionDto> VariableTimeAccountCorrections { get; set; }

        /// <summary>
        /// All fixed time account corrections of all evaluated working days for the time period
        /// </summary>
        public IEnumerable<FixedTimeAccountCorrectionDto> FixedTimeAccountCorrections { get; set; }

        /// <summary>
        /// ImportEvaluatedWorkingDay leaves this and the other correction lists untouched; they
        /// have no initializer and stay null until assigned.
        /// </summary>
        public IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto> IncludedOvertimeTimeAccountCorrections { get; set; }

        /// <summary>
        /// All holiday time account corrections of all evaluated working days for the time period
        /// </summary>
        public IEnumerable<HolidayTimeAccountCorrectionDto> HolidayTimeAccountCorrections { get; set; }

        /// <summary>
        /// All premium time account corrections of all evaluated working days for the time period
        /// </summary>
        public IEnumerable<PremiumTimeAccountCorrectionDto> PremiumTimeAccountCorrections { get; set; }

        /// <summary>
        /// All auto variable time account corrections of all evaluated working days for the time period
        /// </summary>
        public IEnumerable<AutoVariableTimeAccountCorrectionDto> AutoVariableTimeAccountCorrections { get; set; }

        /// <summary>
        /// All auto fixed time account corrections of all evaluated working days for the time period
        /// </summary>
        public IEnumerable<AutoFixedTimeAccountCorrectionDto> AutoFixedTimeAccountCorrections { get; set; }

        /// <summary>
        /// The total premium of all evaluated working days (per name, as summary of <see cref="FixedDayTimeAccountCorrectionDto.Description"/> and <see cref="VariableDayTimeAccountCorrectionDto.Description"/>
        /// </summary>
        public IDictionary<long, TimeSpan> TotalPremiumOfPremiumDefinitions { get; set; } = new Dictionary<long, TimeSpan>();

        /// <summary>
        /// Shall this evaluation be included in summary data evaluations?
        /// </summary>
        public bool IsValid { get; set; } = true;

        /// <summary>
        /// Import an evaluated working day and add all values of the <paramref name="evaluatedWorkingDay"/> that are appropriate (e.g. two summarize into a single overall sum evaluation)
        /// </summary>
        /// <param name="evaluatedWorkingDay">the evaluated working day to add to this overall evaluation object</param>
        /// <exception cref="ArgumentNullException">if evaluatedWorkingDay is <c>null</c></exception>
        public void ImportEvaluatedWorkingDay(EvaluatedWorkingDayDto evaluatedWorkingDay)
        {
            // The null check comes before any change, so a failed call leaves the totals and
            // IsValid as they were.
            CheckUtils.EnsureNotNull(evaluatedWorkingDay);

            // A day that is invalid only because it is excluded from evaluation keeps the overview
            // valid. Any other invalid day clears IsValid, and this method never sets it back to
            // true.
            if (!evaluatedWorkingDay.IsValid && evaluatedWorkingDay.Validity != WorkingDayValidityType.ExcludedFromEvaluation)
            {
                this.IsValid = false;
            }

            // Only valid days add to the totals; an excluded day adds nothing, though it leaves
            // IsValid alone. Example: two valid 8:00 days plus one excluded day give TotalTime
            // 16:00 and IsValid true.
            if (evaluatedWorkingDay.IsValid)
            {
                // summarized data evaluations
                this.TotalTime += evaluatedWorkingDay.Evaluation.TotalTime;
                this.TotalTimeOfTimeBookingPairs += evaluatedWorkingDay.Evaluation.TotalTimeOfTimeBookingPairs;
                this.TotalOfficialAbsenceTime += evaluatedWorkingDay.Evaluation.TotalOfficialAbsenceTime;
                this.TotalBookedBreaksTime += evaluatedWorkingDay.Evaluation.TotalBookedBreaksTime;
                // BreakEvaluation is read without a null check, so every valid day needs one; the
                // auto correction lines below accept missing values.
                this.TotalBreaksTimeCorrection += evaluatedWorkingDay.Evaluation.BreakEvaluation.BreaksTimeCorrection;
                this.TotalBreaksTime += evaluatedWorkingDay.Evaluation.TotalBreaksTime;
                this.TotalAllocatedTime += evaluatedWorkingDay.Evaluation.AllocatedTime;
                this.TotalAbsenceTime += evaluatedWorkingDay.Evaluation.AbsenceTime;
                this.TotalVariableTimeAccountCorrection += evaluatedWorkingDay.Evaluation.VariableTimeAccountCorrection;
                this.TotalFixedTimeAccountCorrection += evaluatedWorkingDay.Evaluation.FixedTimeAccountCorrection;
                this.TotalHolidayTimeAccountCorrection += evaluatedWorkingDay.Evaluation.HolidayTimeAccountCorrection;
                this.TotalPremiumTimeAccountCorrection += evaluatedWorkingDay.Evaluation.PremiumTimeAccountCorrection;
                // A missing CalculatedAutoFixedAndVariableTimeAccountCorrections object counts as
                // TimeSpan.Zero for both auto totals.
                this.TotalAutoVariableTimeAccountCorrection += evaluatedWorkingDay.Evaluation.CalculatedAutoFixedAndVariableTimeAccountCorrections?.AutoVariableTimeAccountCorrection ?? TimeSpan.Zero;
                this.TotalAutoFixedTimeAccountCorrection += evaluatedWorkingDay.Evaluation.CalculatedAutoFixedAndVariableTimeAccountCorrections?.AutoFixedTimeAccountCorrection ?? TimeSpan.Zero;
                this.TotalAutoIncludedOvertimeTimeAccountCorrection += evaluatedWorkingDay.Evaluation.CalculatedAutoIncludedOvertimeTimeAccountCorrection?.AutoIncludedOvertimeTimeAccountCorrection ?? TimeSpan.Zero;

                // Premium data is optional per day; without it, neither TotalPremium nor the
                // per-definition map changes.
                if (evaluatedWorkingDay.Evaluation.PremiumEvaluation != null)
                {
                    // TotalPremium adds the day's OverallPremium as given, not the sum of its
                    // definition entries.
                    this.TotalPremium += evaluatedWorkingDay.Evaluation.PremiumEvaluation.OverallPremium;

                    foreach (var definitionEvaluation in evaluatedWorkingDay.Evaluation.PremiumEvaluation.DefinitionEvaluations)
                    {
                        // Seed an unseen definition id with zero so the += below can read it;
                        // reading an unknown key through the indexer would throw. Example:
                        // definition 7 with 0:30 on one day and 0:45 on another ends at 1:15. An
                        // id appears only once a day reports it.
                        if (!this.TotalPremiumOfPremiumDefinitions.ContainsKey(definitionEvaluation.PremiumDefinitionId))
                        {
                            this.TotalPremiumOfPremiumDefinitions.Add(definitionEvaluation.PremiumDefinitionId, TimeSpan.Zero);
                        }
                        this.TotalPremiumOfPremiumDefinitions[definitionEvaluation.PremiumDefinitionId] += definitionEvaluation.Premium;
                    }
                }

                // basic data
                this.TotalTimeWithAbsenceTime += evaluatedWorkingDay.Evaluation.TotalTimeWithAbsenceTime;
                // Carry-over is summed from valid days only, like the totals above, so invalid and
                // excluded days add nothing.
                this.CarryOverWorkingTime += evaluatedWorkingDay.Evaluation.CarryOverWorkingTime;
            }
        }

        /// <summary>
        /// The total premium of all evaluated working days
        /// </summary>
        public TimeSpan TotalPremium { get; set; }
    }
}
