using System.Collections.Generic;
using IXSALIA.Plus7.Model.Dto.StaffInfo.BookedWorkingTimes;
using IXSALIA.Plus7.Model.Dto.StaffInfo.CreditedWorkingTimes;
using IXSALIA.Plus7.Model.Dto.StaffInfo.CurrentWorkingDay;
using IXSALIA.Plus7.Model.Dto.StaffInfo.Leave;
using IXSALIA.Plus7.Model.Dto.StaffInfo.LastWorkingDay;
using IXSALIA.Plus7.Model.Dto.StaffInfo.Overall;
using IXSALIA.Plus7.Model.Dto.StaffInfo.PreviousBooking;
using IXSALIA.Plus7.Model.Dto.StaffInfo.TimeAccount;

namespace IXSALIA.Plus7.Model.Dto.StaffInfo
{
    /// <summary>
    /// Each section may be left null when its view is not shown, matching
    /// StaffInfoViewVisibilityDto.
    /// </summary>
    public class StaffInfoSyncDto
    {
        /// <summary>
        /// Holds all staff header information.
        /// </summary>
        public OverallStaffInfoSyncDto Overall { get; set; }

        /// <summary>
        /// Holds all staff leave information.
        /// </summary>
        public LeaveInformationSyncDto Leave { get; set; }

        /// <summary>
        /// Holds all staff time account information.
        /// </summary>
        public TimeAccountInformationSyncDto TimeAccount { get; set; }

        /// <summary>
        /// Holds all staff booked working times.
        /// </summary>
        public BookedWorkingTimesOnWorkingDaysSyncDto BookedWorkingTimes { get; set; }

        /// <summary>
        /// Holds staff previous time bookings.
        /// </summary>
        public IEnumerable<PreviousTimeBookingOfStaffSyncDto> PreviousTimeBookings { get; set; }

        /// <summary>
        /// Holds staff credited working times on all working days.
        /// </summary>
        public CreditedWorkingTimesOnWorkingDaysSyncDto CreditedWorkingTimes { get; set; }

        /// <summary>
        /// Holds last staff working day evaluation.
        /// </summary>
        public LastWorkingDayEvaluationSyncDto LastWorkingDay { get; set; }

        /// <summary>
        /// Holds current staff working day evaluation.
        /// </summary>
        public CurrentWorkingDayEvaluationSyncDto CurrentWorkingDay { get; set; }
    }
}
