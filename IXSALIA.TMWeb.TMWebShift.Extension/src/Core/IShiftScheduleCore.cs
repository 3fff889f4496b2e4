/*
 * Declares the shift schedule operations of the shift extension on top of IShiftScheduleCoreBase.
 * They read schedules singly, in batches or as those used in contracts, create, copy and delete
 * schedules, edit their common information, and manage their daily work schedules and daily shift
 * schedules with editability, removability and staff-group usage queries. The interface inherits
 * three observable contracts with distinct event types, so one implementation carries separate
 * streams for schedule, daily shift schedule and daily work schedule changes, each published as an
 * IEnumerable batch. ConfigurationAnalysisCoreForShiftDistributionModule calls
 * GetAllUsedInContractsAsync and inspects the child collections of every returned
 * ShiftScheduleDto.
 */
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.AssignmentInfo;
using IXSALIA.TMWeb.TMWebUtils;
using DailyShiftSchedule = IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
	/// <summary>
	/// Operates on the shift schedule. Send events when changed.
	/// </summary>
	public interface IShiftScheduleCore :
			TMWebCoreInterfaces.Shift.IShiftScheduleCoreBase,
			ITMWebObservable<IEnumerable<ShiftScheduleChangedEvent>>,
			ITMWebObservable<IEnumerable<DailyShiftSchedule.DailyShiftScheduleChangedEvent>>,
			ITMWebObservable<IEnumerable<DailyWorkScheduleChangedEvent>>
	{
		/// <exception cref="System.OperationCanceledException" />
		Task<IEnumerable<ShiftScheduleDto>> GetAllUsedInContractsAsync(CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<IEnumerable<ShiftScheduleDto>> GetManyAsync(IEnumerable<long> shiftScheduleIds, CancellationToken cancellationToken);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="VersionIsNotCurrentException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<ShiftScheduleDto> GetSingleAsync(long id, CancellationToken cancellationToken = default);

		/// <summary>
		/// Takes a set of schedule ids and returns one ShiftCalculationDtos object for all of them,
		/// not one result per id. That type comes from the same TMWebModel.Schedules.Shift
		/// namespace that IShiftConfigurationEvaluationCore imports for its Calculation-prefixed
		/// parameter types. GetManyAsync just above is the only member of this interface without a
		/// default for its cancellation token, so every caller must pass one.
		/// </summary>
		Task<TMWebModel.Schedules.Shift.ShiftCalculationDtos> GetCalculationDtosForShiftSchedulesAsync(IEnumerable<long> shiftScheduleIds, CancellationToken cancellationToken = default);

		/// <exception cref="UserHasNoAdministrativePermissionsException" />
		/// <exception cref="TMWebException.Shift.StaffNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftWorkTypeNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleCopyingErrorException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<ShiftScheduleDto> CreateAsync(CreateShiftScheduleDto createDto, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="UserHasNoAdministrativePermissionsException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleIsUsedInContractsException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleIsAssignedToStaffException{TShiftScheduleId, TStaffId}" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<ShiftScheduleDto> DeleteSingleAsync(long id, CancellationToken cancellationToken = default);

		/// <summary>
		/// Answers with the ObjectManipulabilityDto type that is also used by the daily work
		/// schedule and daily shift schedule queries below and by IShiftGroupCore, so callers can
		/// handle all these answers with one code path.
		/// </summary>
		Task<TMWebModel.ObjectManipulability.ObjectManipulabilityDto> GetShiftScheduleRemovabilityWithReasonsAsync(long shiftScheduleId, CancellationToken cancellationToken = default);

		/// <summary>
		/// Unlike the other members, this one names its token parameter cancellation, so callers
		/// passing it by name must use that name. The schedule id comes before the staff id, the
		/// reverse of GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync in
		/// IShiftGroupAssignmentCore. Because both ids are long, swapping them still compiles.
		/// </summary>
		Task<bool> IsShiftScheduleAssignedToStaffAsync(long shiftScheduleId, long staffId, CancellationToken cancellation = default);

		/// <exception cref="UserHasNoAdministrativePermissionsException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftWorkTypeNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<ShiftScheduleDto> CopyShiftScheduleAsync(CopyShiftScheduleDto copyDto, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.StaffNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<IEnumerable<TMWebModel.Contract.MinimumContractDto>> GetContractsUsingShiftScheduleAsync(long shiftScheduleId, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<ShiftScheduleAssignmentInfoDto> GetShiftScheduleAssignmentInfoAsync(long shiftScheduleId, Date? targetDate = null, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<CommonInformationOfShiftScheduleDto> GetCommonInformationOfSingle(long shiftScheduleId, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<CommonInformationOfShiftScheduleDto> EditCommonInformationOfSingleAsync(long shiftScheduleId, CommonInformationOfShiftScheduleDto commonInformationToEdit, CancellationToken cancellationToken = default);

		/// <summary>
		/// GetCommonInformationOfSingle above returns a Task despite lacking the Async suffix, so
		/// it must be awaited like the rest. Daily work schedules use TMWebModel DTO types, and
		/// create and edit share one CreateOrEditDailyWorkScheduleOfShiftScheduleDto.
		/// EditDailyWorkScheduleAsync takes no id besides shiftScheduleId, so whatever selects the
		/// entry to edit has to travel inside that DTO.
		/// </summary>
		Task<IEnumerable<TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule.DailyWorkScheduleOfShiftScheduleDto>> GetAllDailyWorkSchedulesAsync(long shiftScheduleId, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.DailyWorkScheduleNotFoundException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule.DailyWorkScheduleOfShiftScheduleDto> GetDailyWorkScheduleAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftWorkTypeNotFoundException" />
		/// <exception cref="TMWebException.Shift.LimitReachedException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule.DailyWorkScheduleOfShiftScheduleDto> CreateDailyWorkScheduleAsync(long shiftScheduleId, TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule.CreateOrEditDailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.DailyWorkScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftWorkTypeNotFoundException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule.DailyWorkScheduleOfShiftScheduleDto> EditDailyWorkScheduleAsync(long shiftScheduleId, TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule.CreateOrEditDailyWorkScheduleOfShiftScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.DailyWorkScheduleNotFoundException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule.DailyWorkScheduleOfShiftScheduleDto> DeleteDailyWorkScheduleAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default);

		/// <summary>
		/// Both daily work schedule queries take the schedule id first and the daily work schedule
		/// id second. Unlike IShiftGroupCore, there is no multi-id variant, so checking several
		/// entries needs one call each.
		/// </summary>
		Task<TMWebModel.ObjectManipulability.ObjectManipulabilityDto> GetDailyWorkScheduleEditabilityWithReasonsAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default);

		Task<TMWebModel.ObjectManipulability.ObjectManipulabilityDto> GetDailyWorkScheduleRemovabilityWithReasonsAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default);

		/// <exception cref="System.OperationCanceledException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="VersionIsNotCurrentException" />
		Task<IEnumerable<DailyShiftSchedule.DailyShiftScheduleDto>> GetAllDailyShiftSchedulesAsync(long shiftScheduleId, CancellationToken cancellationToken = default);

		/// <exception cref="System.OperationCanceledException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.DailyShiftScheduleNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="VersionIsNotCurrentException" />
		Task<DailyShiftSchedule.DailyShiftScheduleDto> GetDailyShiftScheduleAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default);

		/// <exception cref="System.OperationCanceledException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.LimitReachedException" />
		/// <exception cref="TMWebException.Shift.DailyWorkScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftWorkTypeNotFoundException" />
		Task<DailyShiftSchedule.DailyShiftScheduleDto> CreateDailyShiftScheduleAsync(long shiftScheduleId, DailyShiftSchedule.CreateDailyShiftScheduleDto dailyShiftSchedule, CancellationToken cancellationToken = default);

		/// <exception cref="System.OperationCanceledException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.DailyShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftGroupNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftWorkTypeNotFoundException" />
		/// <exception cref="TMWebException.Shift.DailyWorkScheduleNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="VersionIsNotCurrentException" />
		Task<DailyShiftSchedule.DailyShiftScheduleDto> EditDailyShiftScheduleAsync(long shiftScheduleId, DailyShiftSchedule.EditDailyShiftScheduleDto dailyShiftSchedule, CancellationToken cancellationToken = default);

		/// <exception cref="System.OperationCanceledException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.DailyShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftGroupNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftWorkTypeNotFoundException" />
		/// <exception cref="TMWebException.Shift.DailyWorkScheduleNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		/// <exception cref="VersionIsNotCurrentException" />
		Task<DailyShiftSchedule.DailyShiftScheduleDto> DeleteDailyShiftScheduleAsync(long shiftScheduleId, long dailyShiftScheduleId, CancellationToken cancellationToken = default);

		/// <summary>
		/// Daily shift schedules use the DailyShiftSchedule alias, which points at the extension's
		/// Model.Schedule.DailyShiftSchedule namespace. Unlike daily work schedules, they have
		/// distinct CreateDailyShiftScheduleDto and EditDailyShiftScheduleDto types. The
		/// editability and removability queries here follow the same argument order as those for
		/// daily work schedules: schedule id first, then the single daily shift schedule id.
		/// </summary>
		Task<TMWebModel.ObjectManipulability.ObjectManipulabilityDto> GetDailyShiftScheduleEditabilityWithReasonsAsync(long shiftScheduleId, long dailyShiftScheduleId, CancellationToken cancellationToken = default);

		/// <summary>
		/// The staff-group usage methods that follow return bare long ids rather than DTOs. There
		/// is one for daily shift schedules and one for daily work schedules, and each takes
		/// shiftScheduleId first.
		/// </summary>
		Task<TMWebModel.ObjectManipulability.ObjectManipulabilityDto> GetDailyShiftScheduleRemovabilityWithReasonsAsync(long shiftScheduleId, long dailyShiftScheduleId, CancellationToken cancellationToken = default);

		/// <exception cref="System.OperationCanceledException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.DailyShiftScheduleNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingDailyShiftScheduleAsync(long shiftScheduleId, long idOfDailyShiftSchedule, CancellationToken cancellationToken = default);

		/// <exception cref="System.OperationCanceledException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.DailyWorkScheduleNotFoundException" />
		/// <exception cref="System.ObjectDisposedException" />
		Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingDailyWorkScheduleAsync(long shiftScheduleId, long idOfDailyWorkSchedule, CancellationToken cancellationToken = default);
	}
}
