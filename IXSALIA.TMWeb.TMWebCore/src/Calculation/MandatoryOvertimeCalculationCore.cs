/*
 * Turns mandatory overtime settings into concrete time frames for a working day and derives
 * working time credited by them. CalculateMandatoryOvertimeDefinitions produces the definitions
 * that the non-working-day crediting method intersects with booked working times.
 * CalculateMandatoryOvertime merges the repealed violations from the booking and flexitime
 * evaluations with those credited times and totals their duration. The remaining method gives the
 * booked duration left after removing the credited frames. The logger and the subtractor are
 * static and shared by all instances, and there is no per-instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

namespace IXSALIA.TMWeb.TMWebCore.Calculation
{
	public class MandatoryOvertimeCalculationCore : IMandatoryOvertimeCalculationCore
	{
		private static readonly ILogger logger = LoggingFactory.CreateLogger<MandatoryOvertimeCalculationCore>();
		private static readonly ITimeFrameSubtractor timeFrameSubtractor = new TimeFrameSubtractor();

		public MandatoryOvertimeCalculationCore()
		{
		}

		/// <summary>
		/// The output keeps the input order but can be shorter. An entry whose time frame cannot be
		/// generated is logged as a warning and skipped, so a bad entry does not stop the others.
		/// </summary>
		public IEnumerable<CalculatedMandatoryOvertimeDefinitionDto> CalculateMandatoryOvertimeDefinitions(IEnumerable<CalculationMandatoryOvertimeDto> mandatoryOvertimes, ITimeFrame validityTimePeriod)
		{
			CheckUtils.EnsureNotNull(mandatoryOvertimes, validityTimePeriod);

			if (mandatoryOvertimes.Empty())
			{
				return Enumerable.Empty<CalculatedMandatoryOvertimeDefinitionDto>();
			}

			IList<CalculatedMandatoryOvertimeDefinitionDto> calculatedMandatoryOvertimeDefinitions = new List<CalculatedMandatoryOvertimeDefinitionDto>();

			foreach (var mandatoryOvertime in mandatoryOvertimes)
			{
				ITimeFrame mandatoryOvertimeValidityTimePeriod;

				try
				{
					// The concrete period is built against the given validityTimePeriod, and any
					// exception here is caught below.
					mandatoryOvertimeValidityTimePeriod = mandatoryOvertime.GenerateMandatoryOvertimeTimeFrameForWorkingDay(validityTimePeriod);
				}
				catch (Exception exception)
				{
					logger.Warn($"could not generate validity period of mandatory overtime (start: {mandatoryOvertime.StartTime}, end: {mandatoryOvertime.EndTime})", exception);
					continue;
				}

				var calculatedMandatoryOvertimeDefinition = new CalculatedMandatoryOvertimeDefinitionDto
				{
					Impact = mandatoryOvertime.Impact,
					ValidityPeriod = mandatoryOvertimeValidityTimePeriod,
					EvaluateWorkingTimesOnNonWorkingDay = mandatoryOvertime.EvaluateWorkingTimesOnNonWorkingDay
				};

				calculatedMandatoryOvertimeDefinitions.Add(calculatedMandatoryOvertimeDefinition);
			}

			return calculatedMandatoryOvertimeDefinitions;
		}

		public MandatoryOvertimeEvaluationDto CalculateMandatoryOvertime(MandatoryOvertimeCalculationBaseDto calculationBase)
		{
			CheckUtils.EnsureNotNull(calculationBase);

			// Repealed violations from booking and flexitime, plus the times credited on a
			// non-working day, form one enumeration. The total credited time below is that
			// enumeration's TotalDuration.
			var repealedWorkingTimePeriodViolations =
				calculationBase.BookingTimePeriodEvaluation.Violations.RepealedWorkingTimePeriodViolationsDueToMandatoryOvertime.Concat(
					calculationBase.FlexitimePeriodEvaluation.Violations.RepealedWorkingTimePeriodViolationsDueToMandatoryOvertime).Concat(
					calculationBase.CreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay).ToTimeFrameEnumeration();

			return new MandatoryOvertimeEvaluationDto
			{
				RepealedWorkingTimePeriodViolations = repealedWorkingTimePeriodViolations,
				SummedCreditedWorkingTimes = repealedWorkingTimePeriodViolations.TotalDuration
			};
		}

		public ITimeFrameEnumeration CalculateCreditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay(ITimeFrameEnumeration bookedWorkingTimes, IEnumerable<CalculatedMandatoryOvertimeDefinitionDto> calculatedMandatoryOvertimeDefinitions, bool isMandatoryOvertimeUsedOnNonWorkingDay)
		{
			// An empty enumeration is returned when there are no booked times, no definitions, or
			// when mandatory overtime is not used on non-working days.
			if (bookedWorkingTimes.Empty() || calculatedMandatoryOvertimeDefinitions.Empty() || !isMandatoryOvertimeUsedOnNonWorkingDay)
			{
				return new TimeFrameEnumeration();
			}

			// Only definitions flagged for evaluating working times on a non-working day
			// contribute their validity periods.
			var onlyResultsEvaluatedOnNonworkingDay =
				calculatedMandatoryOvertimeDefinitions
					.Where(definition => definition.EvaluateWorkingTimesOnNonWorkingDay)
					.Select(definition => definition.ValidityPeriod)
					.ToTimeFrameEnumeration();

			// Keeps the parts of the booked times that fall inside those periods. For example, a
			// booking of 08:00–12:00 with a period of 10:00–14:00 leaves 10:00–12:00.
			return bookedWorkingTimes.GetIntersections(onlyResultsEvaluatedOnNonworkingDay);
		}

		/// <summary>
		/// When nothing was credited, this returns zero rather than the full booked duration.
		/// Otherwise the credited frames are removed from the booked times. For example, a booking
		/// of 08:00–12:00 minus a credited 10:00–12:00 gives 2 hours.
		/// </summary>
		public TimeSpan CalculateBookedWorkingTimesWithoutNonMandatoryOvertimeReduction(ITimeFrameEnumeration bookedWorkingTimes, ITimeFrameEnumeration creditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay)
		{
			if (creditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay.Empty())
			{
				return TimeSpan.Zero;
			}

			var bookedWorkingTimesWithoutReductionDueToMandatoryOvertimeOnNonWorkingDay = timeFrameSubtractor.SubtractTimeFrames(bookedWorkingTimes, creditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay);
			return bookedWorkingTimesWithoutReductionDueToMandatoryOvertimeOnNonWorkingDay.TotalDuration;
		}
	}
}
