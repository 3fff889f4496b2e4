using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks
{
	/// <summary>
	/// Break at fixed times of day; End earlier than Start marks a break crossing midnight.
	/// </summary>
	[Serializable]
	public class FixedBreakDefinitionDto
	{
		public Time Start { get; set; }

		public Time End { get; set; }

		/// <summary>
		/// Places the break onto the given working day; TimeFrame.Never if it does not fit inside.
		/// </summary>
		public ITimeFrame ToTimeFrame(ITimeFrame workingDay)
		{
			return DailyWorkScheduleUtils.GenerateTimeFrameFromTimesForWorkingDay(workingDay, Start, End);
		}
	}
}
