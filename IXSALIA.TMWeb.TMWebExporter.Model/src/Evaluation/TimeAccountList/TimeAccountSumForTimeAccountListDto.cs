/*
 * Summed time account figures for one row of the time account list: worked, absence and allocated
 * time, premium time, and one total for each correction kind, both automatic and not.
 */
using System;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.TimeAccountList
{
    public class TimeAccountSumForTimeAccountListDto
    {
        public TimeAccountSumForTimeAccountListDto()
        {
        }

        public TimeSpan TotalTime { get; set; }

        public TimeSpan Absence { get; set; }

        /// <summary>
        /// Stored as its own value next to TotalTime and Absence; nothing here derives it from
        /// them, so the producer must fill it consistently.
        /// </summary>
        public TimeSpan TotalTimeWithAbsence { get; set; }

        public TimeSpan AllocatedTime { get; set; }

        public TimeSpan Premium { get; set; }

        public TimeSpan VariableTimeAccountCorrection { get; set; }

        public TimeSpan FixedTimeAccountCorrection { get; set; }

        public TimeSpan HolidayTimeAccountCorrection { get; set; }

        public TimeSpan PremiumTimeAccountCorrection { get; set; }

        public TimeSpan AutoVariableTimeAccountCorrection { get; set; }

        public TimeSpan AutoFixedTimeAccountCorrection { get; set; }

        public TimeSpan AutoIncludedOvertimeTimeAccountCorrection { get; set; }
    }
}
