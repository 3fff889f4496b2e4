/*
 * Core-time violation settings, adding to the shared violation settings the kind of core-time
 * violation to punish.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation
{
	[Serializable]
	public class CoreTimePeriodViolationSettingsDto : WorkingTimePeriodViolationSettingsDto
	{
		public CoreTimePeriodViolationSettingsDto()
		{
		}

		public CoreTimePeriodViolationTypeToPunishType ViolationTypeToPunish { get; set; }
	}
}
