/*
 * Holds the core, flexitime and booking time frames of one working-time configuration for a day,
 * plus a validity flag. Flexitime and booking start as TimeFrame.Anytime and count as undefined
 * while null or equal to Anytime; core time starts null and is undefined only while null.
 * GetSpanAsTimeFrameIgnoringAlwaysBookingAllowed merges whichever frames are defined into one
 * covering frame.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod
{
	using System;

	[Serializable]
	public class SingleWorkingTimePeriodsForWorkingDayDto
	{
		public SingleWorkingTimePeriodsForWorkingDayDto()
		{
			// Entries start valid; GetWorkingTimePeriodsForWorkingDay overrides this when a frame
			// cannot be built.
			IsValid = true;
		}

		public ITimeFrame CoreTimePeriod { get; set; }

		public bool IsCoreTimePeriodDefined
		{
			get { return CoreTimePeriod != null; }
		}

		public ITimeFrame FlexitimePeriod { get; set; } = TimeFrame.Anytime;

		public bool IsFlexitimePeriodDefined
		{
			get { return FlexitimePeriod != null && !FlexitimePeriod.IsSamePeriod(TimeFrame.Anytime); }
		}

		public ITimeFrame BookingTimePeriod { get; set; } = TimeFrame.Anytime;

		public bool IsBookingTimePeriodDefined
		{
			get { return BookingTimePeriod != null && !BookingTimePeriod.IsSamePeriod(TimeFrame.Anytime); }
		}

		public bool IsUnset
		{
			get { return !IsBookingTimePeriodDefined && !IsCoreTimePeriodDefined && !IsFlexitimePeriodDefined; }
		}

		public bool IsValid { get; set; }

		public ITimeFrame GetSpanAsTimeFrameIgnoringAlwaysBookingAllowed()
		{
			var toSpan = new List<ITimeFrame>();
			if (IsCoreTimePeriodDefined)
			{
				toSpan.Add(CoreTimePeriod);
			}

			if (IsFlexitimePeriodDefined)
			{
				toSpan.Add(FlexitimePeriod);
			}

			if (IsBookingTimePeriodDefined)
			{
				toSpan.Add(BookingTimePeriod);
			}

			// Joins the defined frames into one open-edged frame from the enumeration's Start to
			// its End; null when none is defined.
			if (toSpan.Any())
			{
				var span = new TimeFrameEnumeration(toSpan);
				return new TimeFrame(span.Start, span.End, IntervalEdge.Open);
			}
			return null;
		}
	}
}
