/*
 * Declares data access for shift schedules and for what is stored under one: daily work schedule
 * entries, daily shift schedules, shift sequence definitions with their settings, and shift
 * groups, each in its own region. Outside the general region, every method except
 * CreateShiftGroupAsync takes the owning shiftScheduleId first, so child objects are reached
 * through their schedule. Reads return differently shaped DTOs, from minimal lists to calculation
 * data. Create, edit, set and delete methods all return a DTO rather than nothing.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;

namespace IXSALIA.TMWeb.TMWebShift.Extension.DatabaseAccessor
{
  public interface IShiftScheduleDataAccessor
  {
    #region General

    /// <summary>
    /// GetAllAsync returns MinimalShiftScheduleDto values, while GetAllUsedInContractsAsync and
    /// GetSingleAsync return full ShiftScheduleDto values.
    /// </summary>
    Task<IEnumerable<MinimalShiftScheduleDto>> GetAllAsync(CancellationToken cancellationToken = default(CancellationToken));
    Task<IEnumerable<ShiftScheduleDto>> GetAllUsedInContractsAsync(CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Both calculation reads take a batch of schedule ids in one call. This one yields a sequence
    /// of CalculationShiftScheduleDto, while GetCalculationDtosForShiftSchedulesAsync bundles its
    /// result into a single ShiftCalculationDtos object.
    /// </summary>
    Task<IEnumerable<CalculationShiftScheduleDto>> GetShiftSchedulesForCalculationAsync(IEnumerable<long> shiftScheduleIds, CancellationToken cancellationToken = default(CancellationToken));
    Task<ShiftScheduleDto> GetSingleAsync(long id, CancellationToken cancellationToken = default(CancellationToken));
    Task<ShiftCalculationDtos> GetCalculationDtosForShiftSchedulesAsync(IEnumerable<long> shiftScheduleIds, CancellationToken cancellationToken = default(CancellationToken));
    Task<ShiftScheduleDto> CreateAsync(CreateShiftScheduleDto createDto, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// DeleteSingleAsync returns a ShiftScheduleDto rather than nothing, as every delete method in
    /// this interface does.
    /// </summary>
    Task<ShiftScheduleDto> DeleteSingleAsync(long id, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// These are two boolean checks: one for existence by id alone, and one for whether the
    /// schedule is assigned to a given staff member. The second names its token parameter
    /// cancellation, so callers using named arguments must use that name.
    /// </summary>
    Task<bool> IsShiftScheduleExistingAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    Task<bool> IsShiftScheduleAssignedToStaffAsync(long shiftScheduleId, long staffId, CancellationToken cancellation = default(CancellationToken));
    /// <summary>
    /// Copying is driven entirely by CopyShiftScheduleDto and answers with a ShiftScheduleDto.
    /// </summary>
    Task<ShiftScheduleDto> CopyShiftScheduleAsync(CopyShiftScheduleDto copyDto, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Returns MinimumContractDto values, whereas
    /// IShiftGroupAssignmentDataAccessor.GetContractsWithShiftScheduleAsync returns bare long ids
    /// for a shift schedule.
    /// </summary>
    Task<IEnumerable<MinimumContractDto>> GetContractsUsingShiftScheduleAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// The number is required but the schedule id is nullable, so a caller may pass null when it
    /// has no schedule to name.
    /// </summary>
    Task<bool> IsShiftScheduleNumberUniqueAsync(long number, long? shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    Task<CommonInformationOfShiftScheduleDto> GetCommonInformationOfSingleAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Common information is read and written as the same CommonInformationOfShiftScheduleDto type,
    /// with the schedule id passed as its own parameter.
    /// </summary>
    Task<CommonInformationOfShiftScheduleDto> EditCommonInformationOfSingleAsync(long shiftScheduleId, CommonInformationOfShiftScheduleDto commonInformationToEdit, CancellationToken cancellationToken = default(CancellationToken));

    #endregion

    #region ShiftScheduleEntry

    Task<IEnumerable<DailyWorkScheduleOfShiftScheduleDto>> GetAllDailyWorkSchedulesOfSingleAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    Task<DailyWorkScheduleOfShiftScheduleDto> GetDailyWorkScheduleOfSingleAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Create and edit share CreateOrEditDailyWorkScheduleOfShiftScheduleDto. Edit takes no entry
    /// id of its own, while get and delete name the entry by dailyWorkScheduleId.
    /// </summary>
    Task<DailyWorkScheduleOfShiftScheduleDto> CreateDailyWorkScheduleOfSingleAsync(long shiftScheduleId, CreateOrEditDailyWorkScheduleOfShiftScheduleDto dailyWorkScheduleToCreate, CancellationToken cancellationToken = default(CancellationToken));
    Task<DailyWorkScheduleOfShiftScheduleDto> EditDailyWorkScheduleOfSingleAsync(long shiftScheduleId, CreateOrEditDailyWorkScheduleOfShiftScheduleDto dailyWorkScheduleToEdit, CancellationToken cancellationToken = default(CancellationToken));
    Task<DailyWorkScheduleOfShiftScheduleDto> DeleteDailyWorkScheduleOfSingleAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));


    #endregion

    #region DailyShiftSchedule

    Task<IEnumerable<DailyShiftScheduleDto>> GetAllDailyShiftSchedulesOfSingleAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    Task<DailyShiftScheduleDto> GetDailyShiftScheduleOfSingleAsync(long shiftScheduleId, long dailyWorkScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Unlike daily work schedules, daily shift schedules use separate CreateDailyShiftScheduleDto
    /// and EditDailyShiftScheduleDto types for create and edit.
    /// </summary>
    Task<DailyShiftScheduleDto> CreateDailyShiftScheduleOfSingleAsync(long shiftScheduleId, CreateDailyShiftScheduleDto dailyWorkScheduleToCreate, CancellationToken cancellationToken = default(CancellationToken));
    Task<DailyShiftScheduleDto> EditDailyShiftScheduleOfSingleAsync(long shiftScheduleId, EditDailyShiftScheduleDto dailyWorkScheduleToEdit, CancellationToken cancellationToken = default(CancellationToken));
    Task<DailyShiftScheduleDto> DeleteDailyShiftScheduleOfSingleAsync(long shiftScheduleId, long dailyShiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// These two lookups return staff group ids that use a given daily shift schedule or daily work
    /// schedule within the schedule. The result has the same shape as
    /// GetIdsOfStaffGroupsUsingShiftSequenceDefinitionAsync below.
    /// </summary>
    Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingDailyShiftScheduleAsync(long shiftScheduleId, long idOfDailyShiftSchedule, CancellationToken cancellationToken = default(CancellationToken));
    Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingDailyWorkScheduleAsync(long shiftScheduleId, long idOfDailyWorkSchedule, CancellationToken cancellationToken = default(CancellationToken));
    #endregion

    #region ShiftSequenceDefinition

    /// <summary>
    /// These eight methods line up one to one with IShiftSequenceDefinitionCore. The core drops the
    /// OfSingle suffix from the first five names and keeps the last three unchanged.
    /// </summary>
    Task<IEnumerable<ShiftSequenceDefinitionDto>> GetAllShiftSequenceDefinitionsOfSingleAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    Task<ShiftSequenceDefinitionDto> GetShiftSequenceDefinitionOfSingleAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default(CancellationToken));
    Task<ShiftSequenceDefinitionDto> CreateShiftSequenceDefinitionOfSingleAsync(long shiftScheduleId, CreateShiftSequenceDefinitionDto shiftSequenceDefinition, CancellationToken cancellationToken = default(CancellationToken));
    Task<ShiftSequenceDefinitionDto> EditShiftSequenceDefinitionOfSingleAsync(long shiftScheduleId, EditShiftSequenceDefinitionDto shiftSequenceDefinition, CancellationToken cancellationToken = default(CancellationToken));
    Task<ShiftSequenceDefinitionDto> DeleteShiftSequenceDefinitionOfSingleAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default(CancellationToken));
    Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingShiftSequenceDefinitionAsync(long shiftScheduleId, long idOfShiftSequenceDefinition, CancellationToken cancellationToken = default(CancellationToken));
    Task<GetShiftSequenceDefinitionSettingsDto> GetShiftSequenceSettingsAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Setting takes a SetShiftSequenceDefinitionSettingsDto but returns the
    /// GetShiftSequenceDefinitionSettingsDto form that GetShiftSequenceSettingsAsync also returns.
    /// </summary>
    Task<GetShiftSequenceDefinitionSettingsDto> SetShiftSequenceSettingsAsync(long shiftScheduleId, SetShiftSequenceDefinitionSettingsDto settingsToSet, CancellationToken cancellationToken = default(CancellationToken));
    #endregion


    #region GroupSchedule

    /// <summary>
    /// Listing returns GetMinimumShiftGroupDto, while the single read and the create, edit and
    /// delete methods all return the fuller GetShiftGroupDto.
    /// </summary>
    Task<IEnumerable<GetMinimumShiftGroupDto>> GetShiftGroupsAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    Task<GetShiftGroupDto> GetSingleShiftGroupAsync(long shiftScheduleId, long shiftGroupId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// CreateShiftGroupAsync is the only method outside the general region that takes no
    /// shiftScheduleId, so the owning schedule is not a separate argument here.
    /// </summary>
    Task<GetShiftGroupDto> CreateShiftGroupAsync(CreateShiftGroupDto createDto, CancellationToken cancellationToken = default(CancellationToken));
    Task<GetShiftGroupDto> EditShiftGroupAsync(long shiftScheduleId, EditShiftGroupDto editDto, CancellationToken cancellationToken = default(CancellationToken));
    Task<GetShiftGroupDto> DeleteShiftGroupAsync(long shiftScheduleId, long shiftGroupId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// The check is scoped by shiftScheduleId. As with IsShiftScheduleNumberUniqueAsync,
    /// shiftGroupId is nullable, so a caller may pass null when it has no group to name.
    /// </summary>
    Task<bool> IsShiftGroupNumberUniqueAsync(long shiftScheduleId, long number, long? shiftGroupId, CancellationToken cancellationToken = default(CancellationToken));

    #endregion
  }
}
