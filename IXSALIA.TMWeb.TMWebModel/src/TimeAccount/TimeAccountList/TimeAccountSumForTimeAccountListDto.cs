/*
 * Sums time account components over one month for the time account list. Each component is kept as
 * its own TimeSpan, covering worked time, absence, allocated time, premium, and the manual and
 * automatic correction kinds.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccount.TimeAccountList
{
	public class TimeAccountSumForTimeAccountListDto
	{
		public TimeAccountSumForTimeAccountListDto()
		{
		}

		public TimeSpan TotalTime { get; set; }
		public TimeSpan Absence { get; set; }
		/// <summary>
		/// Computed on every read, so it always follows the two inputs; for example, 120h total
		/// time plus 16h absence gives 136h.
		/// </summary>
		public TimeSpan TotalTimeWithAbsence => TotalTime + Absence;

		public TimeSpan AllocatedTime { get; set; }
		public TimeSpan Premium { get; set; }
		public TimeSpan VariableTimeAccountCorrection { get; set; }
		public TimeSpan FixedTimeAccountCorrection { get; set; }
		public TimeSpan HolidayTimeAccountCorrection { get; set; }
		public TimeSpan PremiumTimeAccountCorrection { get; set; }

		public TimeSpan AutoVariableTimeAccountCorrection { get; set; }
		public TimeSpan AutoFixedTimeAccountCorrection { get; set; }
		public TimeSpan AutoIncludedOvertimeTimeAccountCorrection { get; set; }
	}
}
