/*
 * Stores a reduction as whole minutes with a reduction type; ReductionAsTimeSpan converts both
 * ways.
 */
namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod
{
	using System;

	[Serializable]
	public class TotalTimeReductionSettingsDto
	{
		public TotalTimeReductionSettingsDto()
		{
		}

		public int Reduction { get; set; }

		public TimeSpan ReductionAsTimeSpan
		{
			get { return TimeSpan.FromMinutes(Reduction); }
			// The cast truncates toward zero, so 90.5 minutes stores 90.
			set { Reduction = (int)value.TotalMinutes; }
		}

		public TotalTimeReductionType Type { get; set; }
		}
}
