using System;

namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
    /// <summary>
    ///     Time staff data implicated in plus6 syncing.
    /// </summary>
    public class StaffTimeBalancePlus6SyncServiceDto
    {
        /// <summary>
        ///     Gets the staff number of the staff.
        /// </summary>
        public long StaffNumber { get; set; }


        /// <summary>
        ///     Gets the time account to use the staff in Plus6.
        /// </summary>
        public TimeSpan? TimeAccount { get; set; }

        /// <summary>
        /// These four values are zero when no balance entry exists for that working day.
        /// </summary>
        public TimeSpan CreditedHoursOneDayAgo { get; set; }

        public TimeSpan CreditedHoursTwoDaysAgo { get; set; }

        public TimeSpan CreditedHoursThreeDaysAgo { get; set; }

        public TimeSpan CreditedHoursFourDaysAgo { get; set; }

        /// <summary>
        /// Summed over the month definition of the current working day, which may differ from the
        /// calendar month.
        /// </summary>
        public TimeSpan TotalCreditedHoursThisMonth { get; set; }
    }
}
