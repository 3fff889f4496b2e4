/*
 * Declares management of weekly work schedules and of the daily work schedules that belong to
 * them, in two regions. The weekly region covers creation, copying, reads, editing and deletion,
 * and existence, deletability and editability checks. It also covers validation, the contracts
 * that use a schedule, and assignment info. The daily region covers CRUD and validation of daily
 * schedules, breaks, working time periods and violation settings. The interface observes both
 * levels through two separate observable contracts.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week.AssignmentInfo;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
	#region << WeeklyWorkScheduleCore Interface >>

	/// <summary>
	/// Inherits two observable contracts. ITMWebObservable is typed over lists of
	/// WeeklyWorkScheduleChangedEvent, and ITMWebObservableOther over lists of
	/// DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent, one for each region below.
	/// </summary>
	public interface IWeeklyWorkScheduleCore : ITMWebObservable<IList<WeeklyWorkScheduleChangedEvent>>, ITMWebObservableOther<IList<DailyWorkScheduleOfWeeklyWorkScheduleChangedEvent>>
	{
		#region Weekly Work Schedule

		/// <summary>
		/// isCreatingDefaultWorkSchedule defaults to true, so callers who omit it get the behaviour
		/// that the flag switches on.
		/// </summary>
		Task<WeeklyWorkScheduleDto> CreateWeeklyWorkScheduleAsync(CreateWeeklyWorkScheduleDto weeklyWorkScheduleToCreate, bool isCreatingDefaultWorkSchedule = true, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Takes the id of the schedule to copy and a CreateWeeklyWorkScheduleDto with the basic
		/// information for the new schedule, and returns the new schedule.
		/// </summary>
		Task<WeeklyWorkScheduleDto> CopyWeeklyWorkScheduleAsync(long idOfWeeklyWorkScheduleToCopy, CreateWeeklyWorkScheduleDto basicInformation, CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<WeeklyWorkScheduleDto>> GetWeeklyWorkSchedulesAsync(CancellationToken cancellationToken = default(CancellationToken));
		/// <summary>
		/// Returns WeeklyWorkScheduleMinimumDto values instead of full DTOs.
		/// </summary>
		Task<IEnumerable<WeeklyWorkScheduleMinimumDto>> GetWeeklyWorkSchedulesMinimumAsync(CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// modificationFlagsNeeded defaults to true, and callers can pass false.
		/// </summary>
		Task<WeeklyWorkScheduleDto> GetWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, bool modificationFlagsNeeded = true, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// This overload takes a sequence of ids and, unlike its siblings, has no CancellationToken
		/// parameter.
		/// </summary>
		Task<IEnumerable<WeeklyWorkScheduleDto>> GetWeeklyWorkSchedulesAsync(IEnumerable<long> weeklyWorkScheduleIds);

		Task<IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto>> GetDailyWorkSchedulesOfWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		Task<WeeklyWorkScheduleDto> GetDefaultWeeklyWorkScheduleAsync(CancellationToken cancellationToken = default(CancellationToken));

		Task<WeeklyWorkScheduleDto> EditWeeklyWorkScheduleAsync(EditWeeklyWorkScheduleDto weeklyWorkSchedule, CancellationToken cancellationToken = default(CancellationToken));

		Task<WeeklyWorkScheduleDto> DeleteWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));


		Task<bool> IsWeeklyWorkScheduleExistingAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Deletability and editability of a weekly schedule are plain synchronous bools. Their
		/// counterparts that return reasons are asynchronous and return ObjectManipulabilityDto.
		/// </summary>
		bool IsWeeklyWorkScheduleDeletable(long weeklyWorkScheduleId);

		bool IsWeeklyWorkScheduleEditable(long weeklyWorkScheduleId);

		Task<bool> IsWeeklyWorkScheduleAssignedAnytimeToStaffViaContractAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Validates a WeeklyWorkScheduleDto directly rather than by id, and returns a sequence of
		/// invalidity reason types.
		/// </summary>
		IEnumerable<WeeklyWorkScheduleReasonOfInvalidityType> GetReasonsOfInvalidityOfWeeklyWorkSchedule(WeeklyWorkScheduleDto weeklyWorkSchedule);

		Task<ObjectManipulabilityDto> GetWeeklyWorkScheduleEditabilityWithReasonsAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		Task<ObjectManipulabilityDto> GetWeeklyWorkScheduleRemovabilityWithReasonsAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Returns bad integrity reasons grouped per day of the weekly schedule, as
		/// BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto values.
		/// </summary>
		IEnumerable<BadIntegrityReasonsOfDayOfWeeklyWorkScheduleDto> GetBadIntegrityReasonsOfWeeklyWorkSchedule(WeeklyWorkScheduleDto weeklyWorkSchedule);

		/// <summary>
		/// Checks a single ValidityPeriodPerWeekdayDto synchronously.
		/// </summary>
		bool IsValidityTimePeriodValid(ValidityPeriodPerWeekdayDto validityPeriodPerWeekday);

		/// <summary>
		/// Returns MinimumContractDto values for the contracts linked to the given weekly schedule
		/// id.
		/// </summary>
		Task<IEnumerable<MinimumContractDto>> GetContractsUsingWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// targetDate is a nullable Date that defaults to null.
		/// </summary>
		Task<WeeklyWorkScheduleAssignmentInfoDto> GetWeeklyWorkScheduleAssignmentInfoAsync(long weeklyWorkScheduleId, Date? targetDate = null, CancellationToken cancellationToken = default(CancellationToken));


		#endregion

		#region Daily Work Schedule of Weekly Work Schedule

		/// <summary>
		/// Daily schedule operations take and return DailyWorkScheduleOfWeeklyWorkScheduleDto.
		/// Changes to daily schedules belong to the second observable contract.
		/// </summary>
		Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> CreateDailyWorkScheduleAsync(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default(CancellationToken));

		Task<IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto>> GetDailyWorkSchedulesAsync(CancellationToken cancellationToken = default(CancellationToken));

		Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> GetDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// This is synchronous and takes no id, unlike the asynchronous
		/// GetDefaultWeeklyWorkScheduleAsync.
		/// </summary>
		DailyWorkScheduleOfWeeklyWorkScheduleDto GetDefaultDailyWorkSchedule();

		Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> EditDailyWorkScheduleAsync(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default(CancellationToken));

		Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> DeleteDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		Task<bool> IsDailyWorkScheduleExistingAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Here deletability is asynchronous while editability is synchronous, whereas both weekly
		/// checks are synchronous.
		/// </summary>
		Task<bool> IsDailyWorkScheduleDeletableAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		bool IsDailyWorkScheduleEditable(long dailyWorkScheduleId);

		/// <summary>
		/// Returns the long id of the weekly schedule for a daily schedule id, not a DTO.
		/// </summary>
		Task<long> GetWeeklyWorkScheduleOfDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// The break check, the working time period check and the violation settings check each
		/// return a synchronous bool for their own DTO.
		/// </summary>
		bool AreBreakDefinitionsOfDailyWorkScheduleValid(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule);

		bool AreWorkingTimePeriodsValid(WorkingTimePeriodsConfigurationsDto workingTimePeriods);

		bool AreWorkingTimePeriodsViolationSettingsValid(WorkingTimePeriodsViolationSettingsDto workingTimePeriodsViolationSettings);

		/// <summary>
		/// Validates a daily schedule DTO directly and returns a sequence of bad integrity reason
		/// types.
		/// </summary>
		IEnumerable<BadIntegrityReasonOfDailyWorkScheduleType> GetBadIntegrityReasonsOfDailyWorkSchedule(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule);

		#endregion

	}

	#endregion
}
