/*
 * Gathers the inputs for calculating the premiums of one working day: the date, the applicable
 * premium regulation, credited and booked working times as time frame enumerations, the staff
 * member's holidays and several day totals. It has no behaviour of its own; the caller sets every
 * value.
 */
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Evaluation
{
    /// <summary>
    /// Everything the premiums of one working day are calculated from.
    /// </summary>
    public class PremiumCalculationBaseDto
    {
        public Date Date { get; set; }

        public PremiumRegulationDto PremiumRegulation { get; set; }

        public bool RestrictPremiumBasesToCreditedWorkingTime { get; set; }

        public ITimeFrameEnumeration CreditedWorkingTimes { get; set; }

        public ITimeFrameEnumeration BookedWorkingTimes { get; set; }

        public IEnumerable<HolidayOfStaffDto> Holidays { get; set; }

        /// <summary>
        /// Overtime is kept both without and with absence considered, as is the total time further
        /// below.
        /// </summary>
        public TimeSpan TotalOvertime { get; set; }

        public TimeSpan TotalOvertimeByConsideringAbsence { get; set; }

        public TimeSpan TotalTime { get; set; }

        public TimeSpan TotalTimeWithAbsenceTime { get; set; }

        public TimeSpan AllocatedTime { get; set; }

        public TimeSpan HolidayTimeAccountCorrection { get; set; }
    }
}
