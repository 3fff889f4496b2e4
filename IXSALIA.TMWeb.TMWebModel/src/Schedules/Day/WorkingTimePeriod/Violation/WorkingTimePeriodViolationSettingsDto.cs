/*
 * Shared violation settings: punishment approach, optional total-time reduction and rounding
 * settings, and an optional minimal violation kept as minutes.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation
{
	[Serializable]
	public class WorkingTimePeriodViolationSettingsDto
	{
		public WorkingTimePeriodViolationSettingsDto()
		{
		}

		public ViolationPunishmentApproachType ViolationPunishmentApproach { get; set; }

		public TotalTimeReductionSettingsDto TotalTimeReductionSettings { get; set; }

		public RoundingSettingsDto RoundingSettings { get; set; }

		public int? MinimalViolation { get; set; }

		public TimeSpan? MinimalViolationAsTimeSpan
		{
			get { return MinimalViolation.HasValue ? (TimeSpan?) TimeSpan.FromMinutes(MinimalViolation.Value) : null; }
			// A null TimeSpan clears the minutes; otherwise TotalMinutes is truncated, so 2.7
			// minutes stores 2.
			set { MinimalViolation = value.HasValue ? (int?) value.Value.TotalMinutes : null; }
		}
	}
}
