using System;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks
{
	/// <summary>
	/// Break of Duration due once the total time of the working day reaches WorkedHours.
	/// </summary>
	[Serializable]
	public class WorkingDayBreakDefinitionDto
	{
		public TimeSpan WorkedHours { get; set; }

		public TimeSpan Duration { get; set; }

		public bool IsForced { get; set; }
	}
}
