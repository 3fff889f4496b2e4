/*
 * Attendance booking pair over full TimeBookingDto entries. Its constructors only set inherited
 * properties, and the four-argument one runs the status constructor first and then assigns the
 * working day and both bookings.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    public class AttendanceTimeBookingPairDto : MinimumAttendanceTimeBookingPairDto<TimeBookingDto> {

        public AttendanceTimeBookingPairDto() {
        }

        public AttendanceTimeBookingPairDto(AttendanceStatusType attendanceStatusType) {
            this.AttendanceStatusType = attendanceStatusType;
        }

        public AttendanceTimeBookingPairDto(Date workingDay, AttendanceStatusType attendanceStatusType, 
            TimeBookingDto first, TimeBookingDto second) : this(attendanceStatusType) {
            this.WorkingDay = workingDay;
            this.First = first;
            this.Second = second;
        } 
        
    }
}
