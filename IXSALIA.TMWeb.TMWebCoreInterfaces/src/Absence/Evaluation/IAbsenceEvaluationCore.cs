/*
 * Declares synchronous absence evaluation for a single working day. One member builds the day's
 * evaluation from a calculation base. The others filter absences against a holiday evaluation and
 * a working-day flag, classify one absence into a day result type, and compute credited time.
 */
using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Holiday;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Absence.Evaluation
{
	public interface IAbsenceEvaluationCore
	{
		/// <summary>
		/// Informative absences are considered unless the caller passes false.
		/// </summary>
		AbsenceEvaluationOfWorkingDayDto GetEvaluatedAbsencesForWorkingDay(AbsenceEvaluationCalculationBaseDto calculationBase, bool isConsideringInformativeAbsences = true);

		IEnumerable<AbsenceDto> FilterForRelevantAbsences(IEnumerable<AbsenceDto> absences, HolidayEvaluationDto holidayEvaluation, bool isDaySeenAsWorkingDay);

		AbsenceDayEvaluationResultType CalculateAbsenceDayEvaluationResultType(AbsenceDto absenceToEvaluate, bool isDaySeenAsWorkingDay, bool areTimeBookingsAvailableOnWorkingDay,
			HolidayEvaluationDto holidayEvaluation, bool areOtherAbsencesAvailableForWorkingDay);

		/// <summary>
		/// Takes both an evaluated and a configured allocated time, plus the time already credited
		/// to other absences. The credit for absences and holidays is nullable, so a caller can
		/// pass no value for it.
		/// </summary>
		TimeSpan CalculateCreditedTimeOfAbsence(AbsenceDto absence, AbsenceDayEvaluationResultType dayEvaluationOfAbsence, TimeSpan evaluatedAllocatedTime, TimeSpan configuredAllocatedTime, TimeSpan totalTime, TimeSpan? creditedTimeForAbsencesAndHolidays, TimeSpan creditedHoursDueToOtherAbsences);
	}
}
