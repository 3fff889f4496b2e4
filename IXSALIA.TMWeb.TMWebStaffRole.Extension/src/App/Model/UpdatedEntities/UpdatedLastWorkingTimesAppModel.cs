namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities
{
	/// <summary>
	/// The current working day and the last earlier one with bookings (null when none).
	/// </summary>
	public class UpdatedLastWorkingTimesAppModel
	{
		public UpdatedLastWorkingTimesOfWorkingDayAppModel CurrentWorkingDay { get; set; }
		public UpdatedLastWorkingTimesOfWorkingDayAppModel PreviousWorkingDay { get; set; }
	}
}
