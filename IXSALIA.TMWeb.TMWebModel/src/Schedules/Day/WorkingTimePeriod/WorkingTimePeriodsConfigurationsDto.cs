/*
 * Turns a copied list of working-time configurations into concrete frames within a validity
 * period, each via DailyWorkScheduleUtils.GenerateTimeFrameFromTimesForWorkingDay. The three
 * Get...PeriodsForDate methods are all-or-nothing: a missing definition, a rejected one or a Never
 * frame replaces the whole result with a fallback. GetWorkingTimePeriodsForWorkingDay instead
 * keeps one entry per configuration, logging failures and flagging that entry invalid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using IXSALIA.Library.Utils.Logging;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod
{
	using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

	[Serializable]
	public class WorkingTimePeriodsConfigurationsDto : IEnumerable<WorkingTimePeriodsConfigurationDto>
	{
		/// <summary>
		/// Used only by GetWorkingTimePeriodsForWorkingDay to log frames that cannot be built.
		/// </summary>
		private static readonly ILogger logger = LoggingFactory.CreateLogger<WorkingTimePeriodsConfigurationsDto>();

		private readonly IEnumerable<WorkingTimePeriodsConfigurationDto> configurations;

		public WorkingTimePeriodsConfigurationsDto(
			IEnumerable<WorkingTimePeriodsConfigurationDto> groupedWorkingTimePeriods)
		{
			// ToList copies the input once, so a lazy sequence is not re-run on each enumeration;
			// a null argument throws.
			configurations = groupedWorkingTimePeriods.ToList();
		}

		public WorkingTimePeriodsConfigurationsDto()
			: this(Enumerable.Empty<WorkingTimePeriodsConfigurationDto>())
		{
		}

		/// <summary>
		/// Each IsAny property is false for an empty list.
		/// </summary>
		public bool IsAnyBookingTimePeriodDefined
		{
			get { return this.Any(x => x.BookingTimePeriod != null); }
		}

		public bool IsAnyFlexitimePeriodDefined
		{
			get { return this.Any(x => x.FlexitimePeriod != null); }
		}

		public bool IsAnyCoreTimePeriodDefined
		{
			get { return this.Any(x => x.CoreTimePeriod != null); }
		}

		/// <summary>
		/// Both enumerators walk the copied list in insertion order.
		/// </summary>
		public IEnumerator<WorkingTimePeriodsConfigurationDto> GetEnumerator()
		{
			foreach (var configuration in configurations)
			{
				yield return configuration;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			foreach (var configuration in configurations)
			{
				yield return configuration;
			}
		}


		/// <summary>
		/// Core frames per configuration; isViolationAllowed goes straight to the generator, and
		/// every fallback here is an empty enumeration.
		/// </summary>
		public ITimeFrameEnumeration GetCoreTimePeriodsForDate(ITimeFrame validityTimePeriod,
			bool isViolationAllowed = true)
		{
			// One configuration without core time empties the day: A with core 9 to 15 plus B
			// without core gives no frames.
			if (this.Empty() || this.Any(x => x.CoreTimePeriod == null))
			{
				return new TimeFrameEnumeration();
			}
			IList<ITimeFrame> coreTimesForWorkingDay = new List<ITimeFrame>();

			foreach (var workingTimePeriodsConfigurationDto in this)
			{
				ITimeFrame generateTimeFrameFromTimesForWorkingDay;
				try
				{
					generateTimeFrameFromTimesForWorkingDay =
						DailyWorkScheduleUtils.GenerateTimeFrameFromTimesForWorkingDay(validityTimePeriod,
							workingTimePeriodsConfigurationDto.CoreTimePeriod.Start,
							workingTimePeriodsConfigurationDto.CoreTimePeriod.End, isViolationAllowed);
				}
				catch (ArgumentException)
				{
					// A rejected definition discards frames already built for earlier
					// configurations.
					return new TimeFrameEnumeration();
				}
				// A Never frame also empties the whole result instead of being skipped.
				if (generateTimeFrameFromTimesForWorkingDay.IsNever())
				{
					return new TimeFrameEnumeration();
				}

				coreTimesForWorkingDay.Add(generateTimeFrameFromTimesForWorkingDay);
			}

			return coreTimesForWorkingDay.ToTimeFrameEnumeration();
		}

		/// <summary>
		/// Mirrors the core-time method, except a missing definition means unrestricted rather than
		/// none.
		/// </summary>
		public ITimeFrameEnumeration GetFlexitimePeriodsForDate(ITimeFrame validityTimePeriod,
			bool isViolationAllowed = true)
		{
			if (this.Empty() || this.Any(x => x.FlexitimePeriod == null))
			{
				// An empty list or any configuration lacking flexitime yields one Anytime frame: A
				// with flexitime 7 to 19 plus B without gives Anytime, not 7 to 19.
				return TimeFrame.Anytime.ToTimeFrameEnumeration();
			}
			IList<ITimeFrame> flexitimePeriodsForWorkingDay = new List<ITimeFrame>();

			foreach (var workingTimePeriodsConfigurationDto in this)
			{
				ITimeFrame generateTimeFrameFromTimesForWorkingDay;
				try
				{
					generateTimeFrameFromTimesForWorkingDay =
						DailyWorkScheduleUtils.GenerateTimeFrameFromTimesForWorkingDay(validityTimePeriod,
							workingTimePeriodsConfigurationDto.FlexitimePeriod.Start,
							workingTimePeriodsConfigurationDto.FlexitimePeriod.End, isViolationAllowed);
				}
				catch (ArgumentException)
				{
					// Rejected or Never frames still give an empty enumeration, not Anytime.
					return new TimeFrameEnumeration();
				}
				if (generateTimeFrameFromTimesForWorkingDay.IsNever())
				{
					return new TimeFrameEnumeration();
				}

				flexitimePeriodsForWorkingDay.Add(generateTimeFrameFromTimesForWorkingDay);
			}

			return flexitimePeriodsForWorkingDay.ToTimeFrameEnumeration();
		}

		/// <summary>
		/// Booking counterpart with the flexitime fallbacks: Anytime when any definition is
		/// missing, empty on a rejected or Never frame.
		/// </summary>
		public ITimeFrameEnumeration GetBookingTimePeriodsForDate(ITimeFrame validityTimePeriod,
			bool isViolationAllowed = true)
		{

            if (this.Empty() || this.Any(x => x.BookingTimePeriod == null))
			{
				return TimeFrame.Anytime.ToTimeFrameEnumeration();
			}
			IList<ITimeFrame> bookingTimesForWorkingDay = new List<ITimeFrame>();

			foreach (var workingTimePeriodsConfigurationDto in this)
			{
				ITimeFrame generateTimeFrameFromTimesForWorkingDay;
				try
				{
					generateTimeFrameFromTimesForWorkingDay =
						DailyWorkScheduleUtils.GenerateTimeFrameFromTimesForWorkingDay(validityTimePeriod,
							workingTimePeriodsConfigurationDto.BookingTimePeriod.Start,
							workingTimePeriodsConfigurationDto.BookingTimePeriod.End, isViolationAllowed);
				}
				catch (ArgumentException)
				{
					return new TimeFrameEnumeration();
				}
				if (generateTimeFrameFromTimesForWorkingDay.IsNever())
				{
					return new TimeFrameEnumeration();
				}

				bookingTimesForWorkingDay.Add(generateTimeFrameFromTimesForWorkingDay);
			}
            return bookingTimesForWorkingDay.ToTimeFrameEnumeration();
		}

		/// <summary>
		/// Always generates with violations allowed and never drops the day; failures only mark the
		/// affected entry invalid.
		/// </summary>
		public WorkingTimePeriodsForWorkingDayDto GetWorkingTimePeriodsForWorkingDay(
			ITimeFrame configuredValidityTimePeriod)
		{
			var workingTimePeriods = new List<SingleWorkingTimePeriodsForWorkingDayDto>();
			if (this.Any())
			{
				TimeFrame coreTimeForWorkingDay = null;
				// Seeds for missing periods: core is null, while booking and flexitime are Anytime
				// only when no configuration defines them. If A books 7 to 19 and B has no
				// booking, B's booking stays null.
				var bookingTimeForWorkingDay = this.Any(x => x.BookingTimePeriod != null) ? null : TimeFrame.Anytime;
				var flexitimeForWorkingDay = this.Any(x => x.FlexitimePeriod != null) ? null : TimeFrame.Anytime;

				foreach (var workingTimePeriodsConfigurationDto in this)
				{
					// Candidates restart from the seeds on each iteration, so one configuration's
					// frames never carry into the next.
					ITimeFrame candidateCoreTimeForWorkingDay = coreTimeForWorkingDay;
					ITimeFrame candidateFlexitimeForWorkingDay = flexitimeForWorkingDay;
					ITimeFrame candidateBookingTimeForWorkingDay = bookingTimeForWorkingDay;
					// A failed build leaves its candidate at the seed and clears valid.
					var valid = true;

					if (workingTimePeriodsConfigurationDto.BookingTimePeriod != null)
					{
						try
						{
							candidateBookingTimeForWorkingDay =
								DailyWorkScheduleUtils.GenerateTimeFrameFromTimesForWorkingDay(
									configuredValidityTimePeriod,
									workingTimePeriodsConfigurationDto.BookingTimePeriod.Start,
									workingTimePeriodsConfigurationDto.BookingTimePeriod.End, true);
						}
						catch (ArgumentException ex)
						{
							logger.Error("cannot generate booking time periods", ex);
							valid = false;
						}
					}
					if (workingTimePeriodsConfigurationDto.FlexitimePeriod != null)
					{
						try
						{
							candidateFlexitimeForWorkingDay =
								DailyWorkScheduleUtils.GenerateTimeFrameFromTimesForWorkingDay(
									configuredValidityTimePeriod,
									workingTimePeriodsConfigurationDto.FlexitimePeriod.Start,
									workingTimePeriodsConfigurationDto.FlexitimePeriod.End, true);
						}
						catch (ArgumentException ex)
						{
							logger.Error("cannot generate flexitime periods", ex);
							valid = false;
						}
					}
					if (workingTimePeriodsConfigurationDto.CoreTimePeriod != null)
					{
						try
						{
							candidateCoreTimeForWorkingDay =
								DailyWorkScheduleUtils.GenerateTimeFrameFromTimesForWorkingDay(
									configuredValidityTimePeriod,
									workingTimePeriodsConfigurationDto.CoreTimePeriod.Start,
									workingTimePeriodsConfigurationDto.CoreTimePeriod.End, true);
						}
						catch (ArgumentException ex)
						{
							logger.Error("cannot generate core time periods", ex);
							valid = false;
						}
					}

					// Only flexitime and booking are checked for Never; a Never core frame is
					// stored and the entry stays valid.
					valid = valid &&
					        (candidateFlexitimeForWorkingDay == null || !candidateFlexitimeForWorkingDay.IsNever()) &&
					        (candidateBookingTimeForWorkingDay == null || !candidateBookingTimeForWorkingDay.IsNever());

					// Invalid entries are still added, and the initializer replaces the Anytime
					// defaults, so a null candidate stays null.
					workingTimePeriods.Add(new SingleWorkingTimePeriodsForWorkingDayDto
					{
						CoreTimePeriod = candidateCoreTimeForWorkingDay,
						FlexitimePeriod = candidateFlexitimeForWorkingDay,
						BookingTimePeriod = candidateBookingTimeForWorkingDay,
						IsValid = valid
					});
				}
			}
			else
			{
				// With no configurations, the result holds one default entry: no core time,
				// Anytime flexitime and booking, and IsValid true.
				workingTimePeriods.Add(new SingleWorkingTimePeriodsForWorkingDayDto());
			}

			return new WorkingTimePeriodsForWorkingDayDto(workingTimePeriods);
		}
	}
}
