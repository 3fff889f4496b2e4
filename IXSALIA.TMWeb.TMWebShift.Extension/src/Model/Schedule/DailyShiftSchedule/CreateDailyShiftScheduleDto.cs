/*
 * Concrete create-request form of the abstract daily shift schedule DTO, adding no members.
 */
namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule
{
	public class CreateDailyShiftScheduleDto : DailyShiftScheduleBaseDto
	{
		public CreateDailyShiftScheduleDto()
		{
		}
	}
}
