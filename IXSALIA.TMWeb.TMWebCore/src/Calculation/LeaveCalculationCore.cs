/*
 * Computes yearly leave figures for a staff member. The basic entitlement is read from a
 * definition matrix by age and years of seniority, with an extra amount for disability. It can
 * then be reduced to the full months of employment in the year, and added up with additional and
 * inherited leave. Taken and planned leave are counted from per-day absence evaluations inside
 * date frames that split the year at the current date. Residual leave subtracts all used leave
 * from the entitlement. A null basic entitlement passes through the proration, total and residual
 * methods as null, and age and seniority come from a staff calculation core that is resolved
 * lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;

namespace IXSALIA.TMWeb.TMWebCore.Calculation
{
	public class LeaveCalculationCore : ILeaveCalculationCore
	{
		/// <summary>
		/// The staff calculation core is resolved only on the first access through
		/// StaffCalculationCore, not when this class is constructed.
		/// </summary>
		private readonly Lazy<IStaffCalculationCore> lazyStaffCalculationCore;

		private IStaffCalculationCore StaffCalculationCore
		{
			get
			{
				return lazyStaffCalculationCore.Value;
			}
		}

		public LeaveCalculationCore(Lazy<IStaffCalculationCore> lazyStaffCalculationCore)
		{
			this.lazyStaffCalculationCore = lazyStaffCalculationCore;
		}

		/// <summary>
		/// Only staff is null-checked, and birth and commencement dates must both be set. Age is
		/// measured at the year's first date, and seniority against the definition's
		/// StaffSeniorityDueDate.
		/// </summary>
		public int CalculateBasicLeaveEntitlementOfStaffFromLeaveEntitlementDefinition(StaffForLeaveCalculationDto staff, LeaveEntitlementDefinitionDto leaveEntitlementDefinition, Eq3Year year)
		{
			if (staff == null)
			{
				throw new ArgumentNullException(nameof(staff));
			}

			if (!staff.MasterData.BirthDate.HasValue ||!staff.MasterData.CommencementOfWorkDate.HasValue )
			{
				throw new StaffHasMissingMasterDataException();
			}

			var ageInYearFromBirthday = StaffCalculationCore.CalculateAgeFromBirthDate(staff.MasterData.BirthDate.Value, year.FirstDate);
			var yearsOfSeniority = StaffCalculationCore.CalculateYearsOfSeniority(staff.MasterData.CommencementOfWorkDate.Value, year.Value, leaveEntitlementDefinition.StaffSeniorityDueDate);
			// The matrix is indexed with age first and seniority second.
			var basicLeaveEntitlement = leaveEntitlementDefinition.Matrix[ageInYearFromBirthday, yearsOfSeniority];

			// A missing handicap flag is treated like false, so no extra entitlement is added.
			if (staff.MasterData.IsHandicapped.HasValue)
			{
				if (staff.MasterData.IsHandicapped.Value)
				{
					basicLeaveEntitlement += leaveEntitlementDefinition.SpecialEntitlementForDisability;
				}
			}

			return basicLeaveEntitlement;
		}

		/// <summary>
		/// Prorates the entitlement when employment covers too few whole months of the year. For
		/// example, with commencement 2023-04-15, no leaving date, year 2023, a threshold of 12 and
		/// an entitlement of 30, only May to December count, which is 8 months. Since 8 &lt; 12,
		/// the result is 30/12*8 = 20. If neither date is set, the full value is returned
		/// unchanged.
		/// </summary>
		public double? CalculateBasicLeaveEntitlementByConsideringPartialEntitlement(double? basicLeaveEntitlement, int year, Date? commencementOfWorkDate, Date? leavingDate, int amountOfFullMonthsForReceivingFullBasicLeaveEntitlement)
		{
			if (basicLeaveEntitlement == null)
			{
				return null;
			}

			var currentBasicLeaveEntitlement = basicLeaveEntitlement.Value;

			if (currentBasicLeaveEntitlement < 0)
			{
				throw new ArgumentException($"basic leave entitlement must be greater equal 0: {currentBasicLeaveEntitlement}");
			}

			if (year < 0 || year > 9999)
			{
				throw new ArgumentException($"the year is invalid: {year}");
			}

			if (amountOfFullMonthsForReceivingFullBasicLeaveEntitlement < 0 || amountOfFullMonthsForReceivingFullBasicLeaveEntitlement > 12)
			{
				throw new ArgumentException($"the amount of full months for receiving the full basic leave entitlement is invalid: {amountOfFullMonthsForReceivingFullBasicLeaveEntitlement}");
			}

			var hasCommencementOfWorkDate = commencementOfWorkDate != null;
			var hasLeavingDate = leavingDate != null;

			if (!hasCommencementOfWorkDate && !hasLeavingDate)
			{
				return currentBasicLeaveEntitlement;
			}

			if (hasCommencementOfWorkDate && hasLeavingDate && commencementOfWorkDate.Value > leavingDate.Value)
			{
				throw new StaffCommencementOfWorkDateIsLaterThanLeavingDateException();
			}

			var startDate = hasCommencementOfWorkDate ? commencementOfWorkDate.Value : new Date(year, 1, 1);
			var endDate = hasLeavingDate ? leavingDate.Value : new Date(year, 12, 31);

			// The end is moved one day later with an open edge, so the leaving date itself counts
			// as worked. A leaving date on the last day of a month therefore still completes that
			// month.
			var workingTimeInterval = new TimeInterval(startDate.DateTime, endDate.DateTime.AddDays(1), IntervalEdge.Closed, IntervalEdge.Open);

			var amountOfEmployedFullMonths = 0;
			for (var i = (int)YearMonth.January; i <= (int)YearMonth.December; i++)
			{
				var monthStart = new DateTime(year, i, 1);
				var monthInterval = new TimeInterval(monthStart, monthStart.AddMonths(1), IntervalEdge.Closed, IntervalEdge.Open);
				// A month counts only when it lies wholly inside the employment interval.
				// Employment that starts or ends outside the year gives zero months for the
				// uncovered part.
				if (workingTimeInterval.HasInside(monthInterval))
				{
					amountOfEmployedFullMonths += 1;
				}
			}

			// A threshold of 0 always yields the full entitlement.
			if (amountOfEmployedFullMonths >= amountOfFullMonthsForReceivingFullBasicLeaveEntitlement)
			{
				return currentBasicLeaveEntitlement;
			}

			// The result is rounded to a whole number with halves going up. For example, 33/12*6 =
			// 16.5 becomes 17. Decimal arithmetic avoids binary fractions in the division.
			return (int)Math.Round((decimal)currentBasicLeaveEntitlement / 12 * amountOfEmployedFullMonths, MidpointRounding.AwayFromZero);
		}

		public double? CalculateTotalLeaveEntitlement(double? basicLeaveEntitlement, double additionalLeaveEntitlement, double inheritedLeaveEntitlement)
		{
			if (basicLeaveEntitlement == null)
			{
				return null;
			}

			return basicLeaveEntitlement.Value + additionalLeaveEntitlement + inheritedLeaveEntitlement;
		}

		/// <summary>
		/// Keeps the working days inside relevantDays, then for each day only the absences whose
		/// cause counts for leave. Each day's results are converted to 0, 0.5 or 1 leave day, and
		/// the days are summed.
		/// </summary>
		public double? CalculateSummedLeaveDaysFromEvaluationOfAbsencesOfSingleWorkingDays(IEnumerable<AbsenceEvaluationOfWorkingDayDto> absenceEvaluationsOfWorkingDays, IDateFrame relevantDays)
		{
			CheckUtils.EnsureNotNull(absenceEvaluationsOfWorkingDays, relevantDays);

			return absenceEvaluationsOfWorkingDays.Where(evaluationOfWorkingDay => { return relevantDays.HasInside(evaluationOfWorkingDay.WorkingDay.DateTime); }).Select(evaluationOfWorkingDay =>
			{
				return evaluationOfWorkingDay.EvaluatedAbsences.Where(x => x.Absence.AbsenceCause.IsRelevantForLeaveCalculation).Select(x => x.DayEvaluation);
			}).Select(dayEvaluationsPerDay => ConvertAbsenceDayEvaluationResultTypesToLeaveDay(dayEvaluationsPerDay)).Sum();
		}

		/// <summary>
		/// For a current-year date, the frame ends before currentDate, while the planned-leave
		/// frame starts at currentDate. The two frames never overlap.
		/// </summary>
		public IDateFrame GetRelevantDaysForTakenLeaveCalculation(Date currentDate, Eq3Year year)
		{
			// liegt das ausgewählte Jahr in der Zukunft, wurde noch kein Urlaub genommen
			if (currentDate.Year < year.Value)
			{
				return null;
			}

			// liegt das ausgewählte Jahr in der Vergangenheit, ist das ganze Jahr relevant
			if (currentDate.Year > year.Value)
			{
				// The frame ends one day before the date one year after the year's first date.
				return new DateFrame(year.FirstDate, new Date(year.FirstDate.DateTime.AddYears(1).AddDays(-1)));
			}

			// am ersten Tag des Jahres wurde noch kein Urlaub genommen
			if (currentDate.Month == 1 && currentDate.Day == 1)
			{
				return null;
			}

			// relevant sind die Tage bis einschließlich des Vortags
			return new DateFrame(new Date(year.Value, 1, 1), ItensoDateUtils.ReduceDay(currentDate));
		}

		public IDateFrame GetRelevantDaysForPlannedLeaveCalculation(Date currentDate, Eq3Year year)
		{
			// liegt das ausgewählte Jahr in der Zukunft, ist das ganze Jahr relevant
			if (currentDate.Year < year.Value)
			{
				return new DateFrame(year.FirstDate, new Date(year.FirstDate.DateTime.AddYears(1).AddDays(-1)));
			}

			// liegt das ausgewählte Jahr in der Vergangenheit, gibt es keinen geplanten Urlaub
			if (currentDate.Year > year.Value)
			{
				return null;
			}

			// alle weiteren Tage gehören in die Urlaubsberechnung
			return new DateFrame(currentDate, new Date(year.Value, 12, 31));
		}

		/// <summary>
		/// The result is not clamped at zero. For example, an entitlement of 30 with 10 taken, 5
		/// planned and 2 expired gives 13, and more used leave than entitlement gives a negative
		/// value.
		/// </summary>
		public double? CalculateResidualLeave(double? leaveEntitlement, double? takenLeave, double? plannedLeave, double paidOffLeave, double expiredLeave, double takenOverLeave)
		{
			// hat der Mitarbeiter keinen Urlaubsanspruch, gibt es auch keinen Restanspruch
			if (leaveEntitlement == null || takenLeave == null || plannedLeave == null)
			{
				return null;
			}

			var usedLeave = takenLeave.Value + plannedLeave.Value + paidOffLeave + expiredLeave + takenOverLeave;

			return leaveEntitlement.Value - usedLeave;
		}

		/// <summary>
		/// Maps one working day's absence results to leave days. No results give 0, a single Full
		/// gives 1 and a single Half gives 0.5. Any other single value throws. Two or more results
		/// count as one day whatever their kinds, so two halves give 1, not more.
		/// </summary>
		private static double ConvertAbsenceDayEvaluationResultTypesToLeaveDay(IEnumerable<AbsenceDayEvaluationResultType> absenceDayEvaluationResultTypes)
		{
			switch (absenceDayEvaluationResultTypes.Count())
			{
				case 0:
					return 0;

				case 1:
					switch (absenceDayEvaluationResultTypes.Single())
					{
						case AbsenceDayEvaluationResultType.Full:
							return 1;

						case AbsenceDayEvaluationResultType.Half:
							return 0.5;

						default:
							throw new InvalidOperationException();
					}

				default:
					return 1;
			}
		}
	}
}
