using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    /// <summary>
    /// Booked time lying outside a kind of working time period (booking time, flexitime or core
    /// time) on one working day. A new instance holds no violations.
    /// </summary>
    public class WorkingTimePeriodViolationDto
    {
        public WorkingTimePeriodViolationDto() { }

        /// <summary>
        /// Summed duration of the violation periods; TimeSpan.MaxValue if a booking covers any time.
        /// </summary>
        public TimeSpan TotalViolation { get; set; }

        public IEnumerable<ITimeFrame> ViolationPeriods { get; set; } = Enumerable.Empty<ITimeFrame>();

        /// <summary>
        /// Parts of the violations that do not count because mandatory overtime was defined there.
        /// </summary>
        public ITimeFrameEnumeration RepealedWorkingTimePeriodViolationsDueToMandatoryOvertime { get; set; } = new TimeFrameEnumeration();

        public bool AreViolationsExisting
        {
            get { return ViolationPeriods != null && ViolationPeriods.Any(); }
        }
    }
}
