/*
 * Adds calculation checks on top of IShiftConfigurationEvaluationCoreBase. Three predicates test
 * whether a shift group, a sequence definition or a daily shift schedule, each in its Calculation
 * DTO form, is valid for calculation. Two lookups then return a nullable long id.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;
using Itenso.TimePeriod;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
	/// <summary>
	/// Establishes some functions to calculate and analyse shift configurations
	/// </summary>
	public interface IShiftConfigurationEvaluationCore : IShiftConfigurationEvaluationCoreBase
	{
		bool IsShiftGroupValidForCalculation(CalculationShiftGroupDto shiftGroup);

		bool IsShiftSequenceDefinitionValidForCalculation(CalculationShiftSequenceDefinitionDto shiftSequenceDefinition);

		bool IsDailyShiftScheduleValidForCalculation(CalculationDailyShiftScheduleDto dailyShiftSchedule);

		/// <summary>
		/// The sequence may contain null entries, and the result is nullable too, so callers must
		/// handle null as a possible answer for the relevant date.
		/// </summary>
		long? GetAssignedDailyShiftScheduleOfShiftSequence(IEnumerable<long?> shiftSequence, Date sequenceStartDate, Date relevantDate);

		/// <summary>
		/// The settings argument is optional and defaults to null, so callers that have no sequence
		/// definition settings can omit it.
		/// </summary>
		long? GetDeviantAssignedDailyShiftSchedule(ITimeFrame bookingTimePeriodOfRegularShift, IEnumerable<HolidayDto> holidays, CalculationShiftSequenceDefinitionSettingsDto shiftSequenceDefinitionSettings = null);
	}
}
