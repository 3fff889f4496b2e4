using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks
{
	/// <summary>
	/// Break of DefinedDuration to be taken somewhere between Start and End; End earlier than Start
	/// marks a period crossing midnight.
	/// </summary>
	[Serializable]
	public class FlexibleBreakDefinitionDto
	{
		public Time Start { get; set; }

		public Time End { get; set; }

		public TimeSpan DefinedDuration { get; set; }

		public bool IsForced { get; set; }

		/// <summary>
		/// Length of the period from Start to End, a period crossing midnight ending on the next day.
		/// </summary>
		public TimeSpan DurationOfAllowedBreakPeriod
		{
			get { return TimeUtils.IsGoingBeyondMidnight(Start, End) ? End - Start + TimeSpan.FromDays(1) : End - Start; }
		}

		/// <summary>
		/// Places the allowed break period onto the given working day; TimeFrame.Never if it does not fit inside.
		/// </summary>
		public ITimeFrame ToTimeFrame(ITimeFrame workingDay)
		{
			return DailyWorkScheduleUtils.GenerateTimeFrameFromTimesForWorkingDay(workingDay, Start, End);
		}
	}
}
