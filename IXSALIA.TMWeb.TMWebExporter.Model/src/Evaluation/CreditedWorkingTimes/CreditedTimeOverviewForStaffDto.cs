/*
 * Holds one staff member's totals for the credited time overview, matched to the staff by StaffId.
 * The totals cover booked work, breaks and their corrections, absence, carry-over, several kinds
 * of time account correction and premiums. Every total is a nullable TimeSpan, so a value that was
 * not computed stays null instead of reading as zero. Premiums are also broken down per premium
 * definition.
 */
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.CreditedWorkingTimes
{
    public class CreditedTimeOverviewForStaffDto
    {
        public CreditedTimeOverviewForStaffDto() { }
        public System.Int64 StaffId { get; set; }
        public System.Boolean IsValid { get; set; }
        public System.Nullable<TimeSpan> TotalTime { get; set; }
        public System.Nullable<TimeSpan> TotalBookedWorkingTimes { get; set; }
        public System.Nullable<TimeSpan> TotalOfficialAbsenceTime { get; set; }
        public System.Nullable<TimeSpan> TotalBookedBreaksTime { get; set; }
        public System.Nullable<TimeSpan> TotalBreaksTimeCorrection { get; set; }
        public System.Nullable<TimeSpan> TotalBreaksTime { get; set; }
        public System.Nullable<TimeSpan> TotalAllocatedTime { get; set; }
        public System.Nullable<TimeSpan> TotalAbsenceTime { get; set; }
        public System.Nullable<TimeSpan> TotalTimeWithAbsenceTime { get; set; }
        public System.Nullable<TimeSpan> CarryOverWorkingTime { get; set; }
        public System.Nullable<TimeSpan> TotalVariableTimeAccountCorrection { get; set; }
        public System.Nullable<TimeSpan> TotalFixedTimeAccountCorrection { get; set; }
        public System.Nullable<TimeSpan> TotalAutoIncludedOvertimeTimeAccountCorrection { get; set; }
        public System.Nullable<TimeSpan> TotalHolidayTimeAccountCorrection { get; set; }
        public System.Nullable<TimeSpan> TotalPremiumTimeAccountCorrection { get; set; }
        public System.Nullable<TimeSpan> TotalAutoVariableTimeAccountCorrection { get; set; }
        public System.Nullable<TimeSpan> TotalAutoFixedTimeAccountCorrection { get; set; }
        public System.Nullable<TimeSpan> TotalPremium { get; set; }
        /// <summary>
        /// Initialised to an empty dictionary, so it can be enumerated or added to without a null
        /// check; keys are long premium definition ids and values their premium totals.
        /// </summary>
        public IDictionary<long, TimeSpan> TotalPremiumOfPremiumDefinitions { get; set; } = new Dictionary<long, TimeSpan>();
    }
}
