/*
 * Pairs the flexitime and core-time violation settings; either may be null and nothing here checks
 * them.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation
{
	[Serializable]
	public class WorkingTimePeriodsViolationSettingsDto
	{
		public WorkingTimePeriodsViolationSettingsDto()
		{
		}
		public FlexitimePeriodViolationSettingsDto FlexitimePeriodSettings { get; set; }

		public CoreTimePeriodViolationSettingsDto CoreTimePeriodSettings { get; set; }
		}
}
