using System;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks
{
	/// <summary>
	/// Break of Duration due once the worked hours reach WorkedHours.
	/// </summary>
	[Serializable]
	public class WorkingTimeDependingBreakDefinitionDto
	{
		public TimeSpan WorkedHours { get; set; }

		public TimeSpan Duration { get; set; }

		public bool IsForced { get; set; }
	}
}
