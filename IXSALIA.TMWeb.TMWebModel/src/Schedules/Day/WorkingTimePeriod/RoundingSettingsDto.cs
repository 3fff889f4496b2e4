/*
 * Serializable holder of a single integer, the round-down minute step.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod
{
	[Serializable]
	public class RoundingSettingsDto
	{
		public RoundingSettingsDto()
		{
		}

		public int RoundDownToMinuteStep { get; set; }
	}
}
