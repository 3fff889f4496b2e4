/*
 * Time account summary for a year and month. It holds whether any balances exist, the first and
 * last working days, the previous and current balance, credited worked, allocated and evaluated
 * absence hours, one total per correction kind, total time including absence, and carry-over
 * working time.
 */
using System;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.TimeAccount
{
    public class TimeAccountInformationDto
    {
        public Eq3Year Year { get; set; }

        public YearMonth Month { get; set; }

        public bool AreAnyTimeBalancesAvailable { get; set; }

        public Date? FirstWorkingDay { get; set; }

        public Date? LastWorkingDay { get; set; }

        /// <summary>
        /// PreBalance and Balance are nullable and stay null when unset, while the other time spans
        /// default to zero; the first and last working day dates are nullable in the same way.
        /// </summary>
        public TimeSpan? PreBalance { get; set; }

        public TimeSpan? Balance { get; set; }

        public TimeSpan CreditedWorkedHours { get; set; }

        public TimeSpan AllocatedHours { get; set; }

        public TimeSpan EvaluatedAbsenceHours { get; set; }

        public TimeSpan VariableTimeAccountCorrection { get; set; }

        public TimeSpan FixedTimeAccountCorrection { get; set; }

        public TimeSpan HolidayTimeAccountCorrection { get; set; }

        public TimeSpan PremiumTimeAccountCorrection { get; set; }

        public TimeSpan AutoVariableTimeAccountCorrection { get; set; }

        public TimeSpan AutoFixedTimeAccountCorrection { get; set; }

        public TimeSpan AutoIncludedOvertimeTimeAccountCorrection { get; set; }

        public TimeSpan TotalTimeWithAbsenceTime { get; set; }

        public TimeSpan CarryOverWorkingTime { get; set; }
    }
}
