/*
 * Implements the premium calculation interface without calculating any premium. The top-level
 * evaluation returns an empty result object, and every detailed calculation throws
 * PremiumDistributionModuleIsNotActivatedException, whatever its arguments. The class holds no
 * state, so instances are interchangeable. A caller that only asks for evaluated premiums gets an
 * empty evaluation, while a call to any per-premium, premium-base or percentage method fails.
 */
using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.Calculation;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime.Evaluation;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.Calculation
{
	/// <summary>
	/// Each member ignores its parameters, so no argument is validated, not even a null one.
	/// </summary>
	public class DefaultPremiumCalculationCore : IPremiumCalculationCore
	{
		public DefaultPremiumCalculationCore()
		{
		}

		/// <summary>
		/// Returns a fresh, empty PremiumEvaluationDto even when calculationBase is null. This is
		/// the only member that does not throw.
		/// </summary>
		public PremiumEvaluationDto CalculateEvaluatedPremiums(PremiumCalculationBaseDto calculationBase)
		{
			return new PremiumEvaluationDto();
		}

		/// <summary>
		/// Throws on every call, before looking at the holiday, the credited working times or the
		/// time-account correction.
		/// </summary>
		public PremiumDefinitionEvaluationDto CalculateHolidayPremiumEvaluation(DefinedHolidayPremiumDto definedHolidayPremium, Date date, ITimeFrameEnumeration creditedWorkingTimes, IEnumerable<HolidayOfStaffDto> holidays, TimeSpan allocatedTime, TimeSpan holidayTimeAccountCorrection, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime)
		{
			throw new PremiumDistributionModuleIsNotActivatedException();
		}

		/// <summary>
		/// Throws on every call, before looking at the overtime totals or at the holiday and
		/// period-dependent evaluations it is given.
		/// </summary>
		public PremiumDefinitionEvaluationDto CalculateOvertimePremiumEvaluation(DefinedOvertimePremiumDto definedOvertimePremium, DayOfWeek dayOfWeek, TimeSpan totalOvertime, TimeSpan totalOvertimeByConsideringAbsence, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations, IEnumerable<PremiumDefinitionEvaluationDto> periodDependentPremiumEvaluations)
		{
			throw new PremiumDistributionModuleIsNotActivatedException();
		}

		public PremiumDefinitionEvaluationDto CalculatePeriodDependentPremiumEvaluation(DefinedPeriodDependentPremiumDto definedPeriodDependentPremium, Date date, ITimeFrameEnumeration creditedWorkingTimes, ITimeFrameEnumeration bookedWorkingTimes, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations)
		{
			throw new PremiumDistributionModuleIsNotActivatedException();
		}

		/// <summary>
		/// Throws instead of applying percentalPremium to premiumBase, so no TimeSpan is ever
		/// returned.
		/// </summary>
		public TimeSpan CalculatePremium(TimeSpan premiumBase, double percentalPremium)
		{
			throw new PremiumDistributionModuleIsNotActivatedException();
		}

		/// <summary>
		/// Throws on every call, so no adjusted premium base is ever produced.
		/// </summary>
		public TimeSpan CalculatePremiumBase(TimeSpan premiumBaseBeforeAdjustment, TimeSpan totalAdjustment)
		{
			throw new PremiumDistributionModuleIsNotActivatedException();
		}

		/// <summary>
		/// Throws regardless of the day of week or the unadjusted premium base.
		/// </summary>
		public PremiumDefinitionEvaluationDto CalculateTimeSpanBasedPremium(DefinedTimeSpanBasedPremiumDto definedTimeSpanBasedPremium, DayOfWeek dayOfWeek, TimeSpan premiumBaseWithoutAdjustments, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime)
		{
			throw new PremiumDistributionModuleIsNotActivatedException();
		}

		public PremiumDefinitionEvaluationDto CalculateWorkingDayTotalTimePremiumEvaluation(DefinedWorkingDayTotalTimePremiumDto definedWorkingDayTotalTimePremiumDto, DayOfWeek dayOfWeek, TimeSpan totalTime, TimeSpan totalTimeWithAbsenceTime, bool restrictPremiumBasesToCreditedWorkingTime, IEnumerable<PremiumDefinitionEvaluationDto> holidayPremiumEvaluations)
		{
			throw new PremiumDistributionModuleIsNotActivatedException();
		}
	}
}
