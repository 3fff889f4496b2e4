/*
 * A start and end time-of-day pair with value equality on both times; IsGoingBeyondMidnight
 * delegates to TimeUtils to tell whether the pair crosses midnight.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod
{
	[Serializable]
	public class WorkingTimePeriodDefinitionDto : IEquatable<WorkingTimePeriodDefinitionDto>
	{
		public WorkingTimePeriodDefinitionDto(Time start, Time end)
		{
			Start = start;
			End = end;
		}

		public WorkingTimePeriodDefinitionDto()
		{
		}

		public Time Start { get; set; }

		public Time End { get; set; }

		public bool IsGoingBeyondMidnight
		{
			get { return TimeUtils.IsGoingBeyondMidnight(Start, End); }
		}

		public override bool Equals(object obj)
		{
			var dto = obj as WorkingTimePeriodDefinitionDto;
			// Objects of other types fall back to object.Equals, which is reference equality.
			return dto != null ? Equals(dto) : base.Equals(obj);
		}

		public bool Equals(WorkingTimePeriodDefinitionDto other)
		{
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			if (other == null)
			{
				return false;
			}
			return Start == other.Start && End == other.End;
		}

		public override int GetHashCode()
		{
			// Start and End get the same weight, so swapping them yields the same hash; Equals
			// still tells them apart.
			return 13 + Start.GetHashCode()*11 + End.GetHashCode()*11;
		}
	}
}
