/*
 * Serializable holder of three settings: a source type, a TimeSpan value and a processing type,
 * with no checks between them.
 */
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day
{
	using System;

	[Serializable]
	public class MaximumCreditedHoursSettingsDto
	{
		public MaximumCreditedHoursSettingsDto()
		{
		}

		public MaximumCreditedHoursSourceType SourceType { get; set; }
		public TimeSpan Value { get; set; }
		public MaximumCreditedHoursProcessingType ProcessingType { get; set; }
	}
}
