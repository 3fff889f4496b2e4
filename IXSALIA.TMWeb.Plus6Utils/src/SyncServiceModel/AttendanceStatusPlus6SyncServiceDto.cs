namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
    /// <summary>
    ///     Description of the attendance status of a time staff in the perspective of the plus6 sync
    ///     service.
    /// </summary>
    public class AttendanceStatusPlus6SyncServiceDto
    {
        /// <summary>
        ///     Get/set the status of attendence.
        /// </summary>
        public BookingTypePlus6SyncService Status { get; set; } = BookingTypePlus6SyncService.Unknown;

        /// <summary>
        ///     Get/set the staff number of the staff who needs it's attendence status.
        /// </summary>
        public int StaffNumber { get; set; }
    }
}
