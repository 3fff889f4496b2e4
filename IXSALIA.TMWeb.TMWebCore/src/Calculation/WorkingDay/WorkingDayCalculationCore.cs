/*
 * Computes per-day evaluation figures: booked break and official absence totals, allocated time
 * scaled by holiday appraisals, credited working times with violation periods removed, overtime
 * and carryover, and maximum-credited-hours caps. Apart from one shared static subtractor the
 * class holds no state, and every method works only on its parameters and returns a fresh value.
 * Several results can feed later calls: CalculateWorkingDayHolidayAppraisalType produces the
 * appraisal that CalculateAllocatedTimeRatioAppraisal takes, whose result selects the share
 * applied in CalculateAllocatedTimeOfWorkingDay. Likewise,
 * CalculateMaximumCreditedHoursCalculationSettings builds the settings that
 * CalculateMaximumCreditedHours consumes.
 */
namespace IXSALIA.TMWeb.TMWebCore.Calculation.WorkingDay
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using IXSALIA.Library.Utils.Common;
	using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
	using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
	using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
	using IXSALIA.TMWeb.TMWebModel;
	using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
	using IXSALIA.TMWeb.TMWebModel.Break;
	using IXSALIA.TMWeb.TMWebModel.Calculation;
	using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
	using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
	using IXSALIA.TMWeb.TMWebModel.Contract;
	using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
	using IXSALIA.TMWeb.TMWebModel.Holiday;
	using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
	using IXSALIA.TMWeb.TMWebModel.TimeBooking;
	using Itenso.TimePeriod;

	public class WorkingDayCalculationCore : IWorkingDayCalculationCore
	{
		/// <summary>
		/// Static, so one instance is shared by all objects of this class;
		/// CalculateCreditedWorkingTimes is its only user here.
		/// </summary>
		private static readonly ITimeFrameSubtractor subtractor = new TimeFrameSubtractor();

		public WorkingDayCalculationCore()
		{
		}

		/// <summary>
		/// Only EvaluationFailed produces a detail entry; every other reason yields an empty list,
		/// never null.
		/// </summary>
		public IEnumerable<ValidityDetailType> CalculateValidityDetails(WorkingDayValidityType reasonOfInvalidity)
		{
			IList<ValidityDetailType> validityDetails = new List<ValidityDetailType>();

			if (reasonOfInvalidity == WorkingDayValidityType.EvaluationFailed)
			{
				validityDetails.Add(ValidityDetailType.ArchivationTimeBalance_EvaluationFailedOnDay);
			}

			return validityDetails;
		}

		/// <summary>
		/// Clamped at zero, so a 7h total with an 8h reduction gives zero rather than -1h.
		/// </summary>
		public TimeSpan ReduceTotalTime(TimeSpan totalTime, TimeSpan reduction)
		{
			return TimeSpanUtils.Max(totalTime - reduction, TimeSpan.Zero);
		}

		/// <summary>
		/// Gives the part of booked working time above the total time, or zero if there is none;
		/// for example, 9h booked against an 8h total gives 1h.
		/// </summary>
		public TimeSpan CalculateTotalBookedWorkingTimesDeduction(TimeSpan totalBookedWorkingTimes, TimeSpan totalTime)
		{
			return TimeSpanUtils.Max(totalBookedWorkingTimes - totalTime, TimeSpan.Zero);
		}

		/// <summary>
		/// A null sequence is treated like an empty one and returns zero. Durations are summed as
		/// stored, so overlapping breaks are counted twice.
		/// </summary>
		public TimeSpan CalculateTotalBookedBreaksTimeOfWorkingDay(IEnumerable<BookedBreakDto> bookedBreaks)
		{
			var bookedBreakDurations = TimeSpan.Zero;

			if (bookedBreaks != null)
			{
				foreach (var bookedBreak in bookedBreaks)
				{
					bookedBreakDurations += bookedBreak.Duration;
				}
			}

			return bookedBreakDurations;
		}

		public TimeSpan CalculateTotalOfficialAbsenceTimeOfWorkingDay(Date date, IEnumerable<CalculationAttendanceTimeBookingPairDto> attendanceTimeBookingPairs, DailyWorkScheduleDto workSchedule)
		{
			var officialAbsenceDuration = TimeSpan.Zero;

			// Unlike the break total above, there is no null guard here, so a null sequence throws
			// when enumerated.
			foreach (var attendanceTimeBookingPair in attendanceTimeBookingPairs)
			{
				// Incomplete pairs are skipped even when marked OfficialAbsent; only complete
				// pairs with that status add their duration.
				if (attendanceTimeBookingPair.IsComplete && attendanceTimeBookingPair.AttendanceStatusType == AttendanceStatusType.OfficialAbsent)
				{
					officialAbsenceDuration += attendanceTimeBookingPair.Duration;
				}
			}

			return officialAbsenceDuration;
		}

		public TimeSpan CalculateAllocatedTimeOfWorkingDay(TimeSpan allocatedTimeOfWorkSchedule, AllocatedTimeRatioAppraisalType allocatedTimeRatioAppraisal)
		{
			switch (allocatedTimeRatioAppraisal)
			{
				case AllocatedTimeRatioAppraisalType.None:
					return TimeSpan.Zero;
				case AllocatedTimeRatioAppraisalType.Half:
					// Ticks are halved by integer division, then rounded to the nearest minute.
					// For example, 8h gives exactly 4h, while any odd minute count such as 7h45m
					// gives 3h52m30s, which lies exactly on the midpoint, so its direction depends
					// on TimeSpanUtils.Round.
					return TimeSpanUtils.Round(TimeSpan.FromTicks(allocatedTimeOfWorkSchedule.Ticks / 2), TimeSpanRoundingModeType.Nearest, TimeSpanRoundingUnitType.Minute);
				case AllocatedTimeRatioAppraisalType.Full:
					return allocatedTimeOfWorkSchedule;
				default:
					// Any value outside None, Half and Full throws rather than falling back to a
					// share.
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Credited absence time counts only when the evaluation belongs to the requested day; an
		/// evaluation for another day gives zero instead of an error. A null evaluation is rejected
		/// up front.
		/// </summary>
		public TimeSpan CalculateTotalAbsenceTimeOfWorkingDay(Date workingDay, AbsenceEvaluationOfWorkingDayDto absenceEvaluation)
		{
			CheckUtils.EnsureNotNull(absenceEvaluation);

			if (absenceEvaluation.WorkingDay != workingDay)
			{
				return TimeSpan.Zero;
			}

			return absenceEvaluation.TotalCreditedTime;
		}

		/// <summary>
		/// A day without an entry gets an evaluation from the parameterless constructor, not null.
		/// </summary>
		public HolidayEvaluationDto CalculateHolidayEvaluation(Date day, IDictionary<Date, IList<HolidayAppraisal>> holidayAppraisals)
		{
			IList<HolidayAppraisal> appraisal;

			if (holidayAppraisals.TryGetValue(day, out appraisal))
			{
				return new HolidayEvaluationDto(appraisal);
			}

			return new HolidayEvaluationDto();
		}

		/// <summary>
		/// Only a single Half entry gives Half; two Half entries, or any Full entry, give Full. The
		/// sequence is enumerated up to three times, so it should be a materialised collection.
		/// </summary>
		public WorkingDayHolidayAppraisalType CalculateWorkingDayHolidayAppraisalType(IEnumerable<HolidayAppraisal> holidayAppraisals)
		{
			if (holidayAppraisals.Empty())
			{
				return WorkingDayHolidayAppraisalType.None;
			}

			if (holidayAppraisals.Count() == 1 && holidayAppraisals.Single() == HolidayAppraisal.Half)
			{
				return WorkingDayHolidayAppraisalType.Half;
			}

			return WorkingDayHolidayAppraisalType.Full;
		}

		/// <summary>
		/// On a day that is neither a working day nor evaluated as a non-working day, the
		/// precomputed mandatory-overtime frames are returned unchanged and violations are ignored.
		/// Otherwise the violation periods are cut out of the booked frames.
		/// </summary>
		public ITimeFrameEnumeration CalculateCreditedWorkingTimes(ITimeFrameEnumeration bookedWorkingTimes, WorkingTimePeriodViolationDto bookingTimePeriodViolations, 
			ITimeFrameEnumeration creditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay, bool isWorkingDay , bool isEvaluatingOnNonWorkingDay)
		{
			CheckUtils.EnsureNotNull(bookedWorkingTimes, bookingTimePeriodViolations, creditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay);

			if (!isWorkingDay && !isEvaluatingOnNonWorkingDay)
			{
				return creditedWorkingTimesBasedOnMandatoryOvertimeOnNonWorkingDay;
			}

			var creditedWorkingTimes = subtractor.SubtractTimeFrames(bookedWorkingTimes, bookingTimePeriodViolations.ViolationPeriods, true);
			return creditedWorkingTimes;
		}

		/// <summary>
		/// Null throws; an empty sequence returns false.
		/// </summary>
		public bool CalculateAreAnyTimeBookingsForWorkingDayAvailable(IEnumerable<TimeBookingDto> timeBookings)
		{
			CheckUtils.EnsureNotNull(timeBookings);
			return timeBookings.Any();
		}

		/// <summary>
		/// Same behaviour as the TimeBookingDto overload, for calculation booking items.
		/// </summary>
		public bool CalculateAreAnyTimeBookingsForWorkingDayAvailable(IEnumerable<CalculationTimeBookingDto> timeBookings)
		{
			CheckUtils.EnsureNotNull(timeBookings);
			return timeBookings.Any();
		}

		/// <summary>
		/// When total time is not evaluated, the correction equals the whole total, so passing it
		/// to ReduceTotalTime brings the total to zero.
		/// </summary>
		public TimeSpan CalculateNonWorkingDayCorrectionForTotalTimeReduction(TimeSpan totalTime, bool isTotalTimeEvaluated)
		{
			if (isTotalTimeEvaluated)
			{
				return TimeSpan.Zero;
			}

			return totalTime;
		}

		public TimeSpan CalculateTotalTimeWithAbsenceTime(TimeSpan totalTime, TimeSpan absenceTime)
		{
			return totalTime + absenceTime;
		}

		/// <summary>
		/// Deliberately not clamped, unlike overtime: 6h including absence against 8h allocated
		/// gives -2h.
		/// </summary>
		public TimeSpan CalculateCarryOverWorkingTime(TimeSpan totalTimeWithAbsenceTime, TimeSpan allocatedTime)
		{
			return totalTimeWithAbsenceTime - allocatedTime;
		}

		/// <summary>
		/// Checks run in order: a non-working day gives None before anything else, a holiday
		/// treated as a working day gives Full, and only then does the behaviour decide. Under
		/// GenerateTimeAccountCorrection the allocated time stays Full whatever the holiday
		/// appraisal.
		/// </summary>
		public AllocatedTimeRatioAppraisalType CalculateAllocatedTimeRatioAppraisal(bool isWorkingDay, WorkingDayHolidayAppraisalType workingDayHolidayAppraisal, 
			bool isHolidaySeenAsWorkingDay, CalculationBehaviourOnHolidayAsNonWorkingDayType calculationBehaviourOnHolidayAsWorkingDay)
		{
			if (!isWorkingDay)
			{
				return AllocatedTimeRatioAppraisalType.None;
			}

			if (isHolidaySeenAsWorkingDay)
			{
				return AllocatedTimeRatioAppraisalType.Full;
			}

			switch (calculationBehaviourOnHolidayAsWorkingDay)
			{
				case CalculationBehaviourOnHolidayAsNonWorkingDayType.ReduceAllocatedTime:
					switch (workingDayHolidayAppraisal)
					{
						case WorkingDayHolidayAppraisalType.None:
							return AllocatedTimeRatioAppraisalType.Full;
						case WorkingDayHolidayAppraisalType.Half:
							return AllocatedTimeRatioAppraisalType.Half;
						case WorkingDayHolidayAppraisalType.Full:
							return AllocatedTimeRatioAppraisalType.None;
						default:
							throw new NotSupportedException();
					}
				case CalculationBehaviourOnHolidayAsNonWorkingDayType.GenerateTimeAccountCorrection:
					return AllocatedTimeRatioAppraisalType.Full;
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Mirrors CalculateAllocatedTimeRatioAppraisal except under GenerateTimeAccountCorrection,
		/// where the day count still follows the holiday appraisal. A full holiday under that
		/// behaviour therefore keeps full allocated time but counts no allocated working day.
		/// </summary>
		public AllocatedWorkingDayAppraisalType CalculateAllocatedWorkingDayAppraisal(bool isWorkingDay, WorkingDayHolidayAppraisalType workingDayHolidayAppraisal,
			bool isHolidaySeenAsWorkingDay, CalculationBehaviourOnHolidayAsNonWorkingDayType calculationBehaviourOnHolidayAsWorkingDay)
		{
			if (!isWorkingDay)
			{
				return AllocatedWorkingDayAppraisalType.None;
			}

			if (isHolidaySeenAsWorkingDay)
			{
				return AllocatedWorkingDayAppraisalType.Full;
			}

			switch (calculationBehaviourOnHolidayAsWorkingDay)
			{
				case CalculationBehaviourOnHolidayAsNonWorkingDayType.ReduceAllocatedTime:
					switch (workingDayHolidayAppraisal)
					{
						case WorkingDayHolidayAppraisalType.None:
							return AllocatedWorkingDayAppraisalType.Full;
						case WorkingDayHolidayAppraisalType.Half:
							return AllocatedWorkingDayAppraisalType.Half;
						case WorkingDayHolidayAppraisalType.Full:
							return AllocatedWorkingDayAppraisalType.None;
						default:
							throw new NotSupportedException();
					}
				case CalculationBehaviourOnHolidayAsNonWorkingDayType.GenerateTimeAccountCorrection:
					switch (workingDayHolidayAppraisal)
					{
						case WorkingDayHolidayAppraisalType.None:
							return AllocatedWorkingDayAppraisalType.Full;
						case WorkingDayHolidayAppraisalType.Half:
							return AllocatedWorkingDayAppraisalType.Half;
						case WorkingDayHolidayAppraisalType.Full:
							return AllocatedWorkingDayAppraisalType.None;
						default:
							throw new NotSupportedException();
					}
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Ignores holidays entirely, so only the working-day flag decides between Full and None.
		/// </summary>
		public AllocatedWorkingDayAppraisalType CalculateAllocatedWorkingDayAppraisalWithoutHolidays(bool isWorkingDay)
		{
			if (isWorkingDay)
			{
				return AllocatedWorkingDayAppraisalType.Full;
			}

			return AllocatedWorkingDayAppraisalType.None;
		}

		public WorkedDayAppraisalType CalculateWorkedDayAppraisal(bool areAnyTimeBookingsAvailable)
		{
			if (areAnyTimeBookingsAvailable)
			{
				return WorkedDayAppraisalType.Full;
			}

			return WorkedDayAppraisalType.None;
		}

		/// <summary>
		/// Time below the allocation yields zero, never negative overtime.
		/// </summary>
		public TimeSpan CalculateTotalOvertime(TimeSpan totalTime, TimeSpan allocatedTime)
		{
			var totalOvertime = totalTime - allocatedTime;
			
			return TimeSpanUtils.Max(TimeSpan.Zero, totalOvertime);
		}

		/// <summary>
		/// Absence counts toward reaching the allocation: 5h worked plus 2h absence against 8h
		/// allocated gives zero, while 6h plus 3h gives 1h.
		/// </summary>
		public TimeSpan CalculateTotalOvertimeByConsideringAbsence(TimeSpan totalTime, TimeSpan allocatedTime, TimeSpan absenceTime)
		{
			var totalOvertime = totalTime + absenceTime - allocatedTime;

			return TimeSpanUtils.Max(TimeSpan.Zero, totalOvertime);
		}

		/// <summary>
		/// If either end is missing, the result is zero. The difference itself is not clamped.
		/// </summary>
		public TimeSpan CalculateBookedWorkingDay(DateTime? startOfBookedWorkingTime, DateTime? endOfBookedWorkingTime)
		{
			if (!startOfBookedWorkingTime.HasValue || !endOfBookedWorkingTime.HasValue)
			{
				return TimeSpan.Zero;
			}
			else
			{
				return endOfBookedWorkingTime.Value - startOfBookedWorkingTime.Value;
			}
		}

		/// <summary>
		/// Returns false only when all three conditions are false, so mandatory overtime alone
		/// makes a non-working day evaluated.
		/// </summary>
		public bool CalculateIsTotalTimeEvaluated(DailyWorkScheduleDto workSchedule, bool isMandatoryOvertimeUsedOnNonWorkingDay)
		{
			CheckUtils.EnsureNotNull(workSchedule);

			if (!workSchedule.IsWorkingDay && !workSchedule.IsEvaluatingOnNonWorkingDay && !isMandatoryOvertimeUsedOnNonWorkingDay)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Null global parameters throw even when the settings are null, because that check comes
		/// first; null settings then yield null. SourceType picks whether both the value and the
		/// processing type come from the global parameters or from the schedule's own settings.
		/// </summary>
		public MaximumCreditedHoursCalculationSettingsDto CalculateMaximumCreditedHoursCalculationSettings(
			MaximumCreditedHoursSettingsDto maximumCreditedHoursSettings, GlobalEvaluationParametersDto globalEvaluationParameters)
		{
			if (globalEvaluationParameters == null)
			{
				throw new ArgumentNullException(nameof(globalEvaluationParameters));
			}

			if (maximumCreditedHoursSettings == null)
			{
				return null;
			}

			switch (maximumCreditedHoursSettings.SourceType)
			{
				case MaximumCreditedHoursSourceType.CurrentGlobalEvaluationParameters:
					return new MaximumCreditedHoursCalculationSettingsDto
					{
						Value = globalEvaluationParameters.MaximumCreditedHours,
						ProcessingType = globalEvaluationParameters.MaximumCreditedHoursProcessingType
					};
				case MaximumCreditedHoursSourceType.DailyWorkSchedule:
					return new MaximumCreditedHoursCalculationSettingsDto
					{
						Value = maximumCreditedHoursSettings.Value,
						ProcessingType = maximumCreditedHoursSettings.ProcessingType
					};
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Null settings pass through as a null result. The carryover is the part above the cap:
		/// 10h total with an 8h cap gives 2h, and a total under the cap gives zero.
		/// </summary>
		public MaximumCreditedHoursCalculationResultDto CalculateMaximumCreditedHours(TimeSpan totalTime, MaximumCreditedHoursCalculationSettingsDto calculationSettings)
		{
			if (calculationSettings == null)
			{
				return null;
			}

			var carryover = totalTime - calculationSettings.Value;
			carryover = TimeSpanUtils.Max(carryover, TimeSpan.Zero);

			return new MaximumCreditedHoursCalculationResultDto
			{
				Carryover = carryover,
				ProcessingType = calculationSettings.ProcessingType
			};
		}
	}
}
