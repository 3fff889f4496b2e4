/*
 * Groups optional core, flexitime and booking period definitions of one configuration, with value
 * equality over all three.
 */
namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod
{
	using System;

	[Serializable]
	public class WorkingTimePeriodsConfigurationDto : IEquatable<WorkingTimePeriodsConfigurationDto>
	{
		public WorkingTimePeriodsConfigurationDto()
		{
		}

		public WorkingTimePeriodDefinitionDto CoreTimePeriod { get; set; }

		public WorkingTimePeriodDefinitionDto FlexitimePeriod { get; set; }

		public WorkingTimePeriodDefinitionDto BookingTimePeriod { get; set; }

		public override bool Equals(object obj)
		{
			var dto = obj as WorkingTimePeriodsConfigurationDto;
			return dto != null ? Equals(dto) : base.Equals(obj);
		}

		public bool Equals(WorkingTimePeriodsConfigurationDto other)
		{
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			if (other == null)
			{
				return false;
			}
			// Static object.Equals treats two nulls as equal and otherwise calls the definition's
			// Equals, so definitions compare by their start and end times.
			return Equals(CoreTimePeriod, other.CoreTimePeriod) && Equals(FlexitimePeriod, other.FlexitimePeriod) &&
			       Equals(BookingTimePeriod, other.BookingTimePeriod);
		}

		public override int GetHashCode()
		{
			var hash = 13;
			foreach (var timePeriod in new[] { CoreTimePeriod, FlexitimePeriod, BookingTimePeriod })
			{
				// Null periods add nothing, and every hash is weighted by 11, so the order of the
				// three periods does not change the result.
				hash += (timePeriod != null ? timePeriod.GetHashCode() : 0)*11;
			}
			return hash;
		}
	}
}
