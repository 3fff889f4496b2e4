/*
 * Read-only collection of per-configuration working-time entries for one day, the result type of
 * WorkingTimePeriodsConfigurationsDto.GetWorkingTimePeriodsForWorkingDay. The period properties
 * gather the defined frames of one kind across entries, so Anytime flexitime or booking and null
 * core time are left out, while invalid entries are still included.
 * GetSpanAsTimeFrameIgnoringAlwaysBookingAllowed merges each entry's own span into one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod
{
	using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

	[Serializable]
	public class WorkingTimePeriodsForWorkingDayDto : IEnumerable<SingleWorkingTimePeriodsForWorkingDayDto>
	{
		private readonly IEnumerable<SingleWorkingTimePeriodsForWorkingDayDto> workingTimePeriodsForDate;

		public WorkingTimePeriodsForWorkingDayDto(
			IEnumerable<SingleWorkingTimePeriodsForWorkingDayDto> workingTimePeriodsForDate)
		{
			CheckUtils.EnsureNotNull(workingTimePeriodsForDate);

			// ToList copies the sequence, so later changes to the source do not show here.
			this.workingTimePeriodsForDate = workingTimePeriodsForDate.ToList();
		}

		public WorkingTimePeriodsForWorkingDayDto()
			: this(Enumerable.Empty<SingleWorkingTimePeriodsForWorkingDayDto>())
		{
		}

		public IEnumerator<SingleWorkingTimePeriodsForWorkingDayDto> GetEnumerator()
		{
			foreach (var workingTimePeriodsForWorkingDayDto in workingTimePeriodsForDate)
			{
				yield return workingTimePeriodsForWorkingDayDto;
			}
		}

		/// <summary>
		/// Each access builds a new enumeration from the entries; nothing is cached.
		/// </summary>
		public ITimeFrameEnumeration BookingTimePeriods
		{
			get
			{
				return
					new TimeFrameEnumeration(this.Where(w => w.IsBookingTimePeriodDefined).Select(w => w.BookingTimePeriod));
			}
		}

		public ITimeFrameEnumeration FlexitimePeriods
		{
			get
			{
				return
					new TimeFrameEnumeration(this.Where(w => w.IsFlexitimePeriodDefined).Select(w => w.FlexitimePeriod));
			}
		}

		public ITimeFrameEnumeration CoreTimePeriods
		{
			get { return new TimeFrameEnumeration(this.Where(w => w.IsCoreTimePeriodDefined).Select(w => w.CoreTimePeriod)); }
		}

		public ITimeFrame GetSpanAsTimeFrameIgnoringAlwaysBookingAllowed()
		{
			var periodsToSpan = new List<ITimeFrame>();
			foreach (var period in this)
			{
				// Entries with nothing defined return null and are skipped.
				var periodAsTimeFrame = period.GetSpanAsTimeFrameIgnoringAlwaysBookingAllowed();
				if (periodAsTimeFrame != null)
				{
					periodsToSpan.Add(periodAsTimeFrame);
				}
			}
			if (periodsToSpan.Any())
			{
				var span = periodsToSpan.ToTimeFrameEnumeration();
				return span.ToTimeFrame();
			}
			// Unlike the per-entry method, which returns null, a day with nothing defined yields
			// TimeFrame.Never.
			return TimeFrame.Never;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			foreach (var workingTimePeriodsForWorkingDayDto in workingTimePeriodsForDate)
			{
				yield return workingTimePeriodsForWorkingDayDto;
			}
		}
	}
}
