using System;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks
{
	/// <summary>
	/// Per break kind: whether all breaks of the day count towards the break to be taken.
	/// </summary>
	[Serializable]
	public class OverallBreakSettingsDto
	{
		public bool IsConsideringAllBreaksForFlexibleBreak { get; set; }

		public bool IsConsideringAllBreaksForWorkingTimeDependentBreak { get; set; }

		public bool IsConsideringAllBreaksForWorkingDayBreak { get; set; }
	}
}
