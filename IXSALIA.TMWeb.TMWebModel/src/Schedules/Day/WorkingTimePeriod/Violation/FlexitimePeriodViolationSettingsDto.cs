/*
 * Flexitime violation settings; adds nothing to the inherited shared violation settings.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation
{
	[Serializable]
	public class FlexitimePeriodViolationSettingsDto : WorkingTimePeriodViolationSettingsDto
	{
		public FlexitimePeriodViolationSettingsDto()
		{
		}
	}
}
