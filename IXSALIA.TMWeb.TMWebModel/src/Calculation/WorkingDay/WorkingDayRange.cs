/*
 * Describes a staff member's span of working days through the definitions of its first and last
 * working day, and derives date and time frames and validity from these two. Only these two
 * definitions are checked for validity, not any day between them. The static helper merges the
 * valid ranges into a single time frame.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
	public class WorkingDayRange
	{
		public WorkingDayRange()
		{}

		public long StaffId { get; set; }

		/// <summary>
		/// First date of <see cref="WorkingDays"/>
		/// </summary>
		public WorkingDayDefinitionDto DefinitionOfFirstWorkingDay { get; set; }

		/// <summary>
		/// Last date of <see cref="WorkingDays"/>
		/// </summary>
		public WorkingDayDefinitionDto DefinitionOfLastWorkingDay { get; set; }

		/// <summary>
		/// Represents the <see cref="IDateFrame"/> in which all <see cref="WorkingDayDefinitionDto"/>s are located.
		/// </summary>
		public IDateFrame WorkingDays
		{
			get
			{
				// Both definitions must be set before this is read.
				return new DateFrame(this.DefinitionOfFirstWorkingDay.Date, this.DefinitionOfLastWorkingDay.Date);
			}
		}

		/// <summary>
		/// Represents the <see cref="ITimeFrame"/> in which all <see cref="WorkingDayDefinitionDto"/>s are located.
		/// </summary>
		public ITimeFrame WorkingDaysAsTimeFrame
		{
			get
			{
				// A valid first day starts at its adjusted start of working day, while an invalid
				// one falls back to midnight of its date; an invalid last day ends at the start of
				// the following date.
				var start = this.DefinitionOfFirstWorkingDay.IsValid ? this.DefinitionOfFirstWorkingDay.AdjustedStartOfWorkingDay : this.DefinitionOfFirstWorkingDay.Date.DateTime;
				var end = this.DefinitionOfLastWorkingDay.IsValid ? this.DefinitionOfLastWorkingDay.AdjustedEndOfWorkingDay : ItensoDateUtils.AddDay(this.DefinitionOfLastWorkingDay.Date).DateTime;

				return new TimeFrame(start, end, IntervalEdge.Open);
			}
		}

		public IEnumerable<WorkingDayDefinitionDto> WorkingDayDefinitions
		{
			get
			{
				return new[] {this.DefinitionOfFirstWorkingDay,this.DefinitionOfLastWorkingDay};
			}
		}

		public WorkingDayDefinitionDto InvalidWorkingDayDefinition
		{
			get
			{
				// The first definition is checked before the last, so when both are invalid the
				// validity of the first one is reported.
				return this.WorkingDayDefinitions.FirstOrDefault(workingDayDefinition => !workingDayDefinition.IsValid);
			}
		}

		public WorkingDayValidityType Validity
		{
			get { return this.InvalidWorkingDayDefinition == null ? WorkingDayValidityType.Valid : this.InvalidWorkingDayDefinition.Validity; }
		}

		public bool IsValid
		{
			get { return this.Validity == WorkingDayValidityType.Valid; }
		}


		public static ITimeFrame GetTimeFrameOfWorkingDayRanges(IEnumerable<WorkingDayRange> workingDayRanges)
		{
			CheckUtils.EnsureNotNull(workingDayRanges);
			// Invalid ranges are dropped; with none left the result is TimeFrame.Never, otherwise
			// it spans from the earliest adjusted start to the latest adjusted end.
			var validWorkingDayRanges = workingDayRanges.Where(workingDayRange => workingDayRange.IsValid).ToList();

			if (validWorkingDayRanges.Empty())
			{
				return TimeFrame.Never;
			}

			return
				new TimeFrame(
					validWorkingDayRanges.Min(workingDayRange => workingDayRange.DefinitionOfFirstWorkingDay.AdjustedStartOfWorkingDay),
					validWorkingDayRanges.Max(workingDayRange => workingDayRange.DefinitionOfLastWorkingDay.AdjustedEndOfWorkingDay),
					IntervalEdge.Open);
		}
	}
}
