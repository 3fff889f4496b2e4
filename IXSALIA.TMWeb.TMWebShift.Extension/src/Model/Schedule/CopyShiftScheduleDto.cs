namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule
{
    /// <summary>
    /// The shift schedule to copy and the common information of the copy.
    /// </summary>
    public class CopyShiftScheduleDto : CommonInformationOfShiftScheduleDto
    {
        public long ShiftScheduleId { get; set; }
    }
}
