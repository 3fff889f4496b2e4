namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule
{
    /// <summary>
    /// Fields of a shift schedule to create.
    /// </summary>
    public class CreateShiftScheduleDto : CommonInformationOfShiftScheduleDto
    {
    }
}
