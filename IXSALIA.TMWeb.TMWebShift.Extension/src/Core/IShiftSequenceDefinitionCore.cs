/*
 * Declares the operations on shift sequence definitions and on their settings. Every method is
 * scoped by a shift schedule id. The read and write methods match the ShiftSequenceDefinition
 * region of IShiftScheduleDataAccessor in parameters and return types. Three extra queries each
 * return an ObjectManipulabilityDto: whether a definition may be edited, whether it may be
 * removed, and whether the settings may be edited.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
  /// <summary>
  /// Implementers are observable for two separate item types: collections of
  /// ShiftSequenceDefinitionChangedEvent and collections of
  /// ShiftSequenceDefinitionSettingsChangedEvent.
  /// </summary>
  public interface IShiftSequenceDefinitionCore
    : ITMWebObservable<IEnumerable<ShiftSequenceDefinitionChangedEvent>>,
      ITMWebObservable<IEnumerable<ShiftSequenceDefinitionSettingsChangedEvent>>
  {
    Task<IEnumerable<ShiftSequenceDefinitionDto>> GetAllShiftSequenceDefinitionsAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    Task<ShiftSequenceDefinitionDto> GetShiftSequenceDefinitionAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default(CancellationToken));
    Task<ShiftSequenceDefinitionDto> CreateShiftSequenceDefinitionAsync(long shiftScheduleId, CreateShiftSequenceDefinitionDto shiftSequenceDefinition, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Edit takes no separate definition id, unlike get and delete. Any definition id must
    /// therefore travel inside EditShiftSequenceDefinitionDto.
    /// </summary>
    Task<ShiftSequenceDefinitionDto> EditShiftSequenceDefinitionAsync(long shiftScheduleId, EditShiftSequenceDefinitionDto shiftSequenceDefinition, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Delete returns a ShiftSequenceDefinitionDto rather than nothing, just as
    /// DeleteShiftSequenceDefinitionOfSingleAsync on the data accessor does.
    /// </summary>
    Task<ShiftSequenceDefinitionDto> DeleteShiftSequenceDefinitionAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Editability and removability are queried separately for one definition, and each answer
    /// comes back as an ObjectManipulabilityDto. A caller can therefore ask before calling
    /// EditShiftSequenceDefinitionAsync or DeleteShiftSequenceDefinitionAsync.
    /// </summary>
    Task<ObjectManipulabilityDto> GetShiftSequenceDefinitionEditabilityWithReasonsAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default(CancellationToken));
    Task<ObjectManipulabilityDto> GetShiftSequenceDefinitionRemovabilityWithReasonsAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default(CancellationToken));
    Task<IEnumerable<long>> GetIdsOfStaffGroupsUsingShiftSequenceDefinitionAsync(long shiftScheduleId, long idOfShiftSequenceDefinition, CancellationToken cancellationToken = default(CancellationToken));
    Task<GetShiftSequenceDefinitionSettingsDto> GetShiftSequenceSettingsAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Settings are addressed only by shiftScheduleId and have no id of their own. Setting takes a
    /// SetShiftSequenceDefinitionSettingsDto but answers with the same Get form that
    /// GetShiftSequenceSettingsAsync returns.
    /// </summary>
    Task<GetShiftSequenceDefinitionSettingsDto> SetShiftSequenceSettingsAsync(long shiftScheduleId, SetShiftSequenceDefinitionSettingsDto settingsToSet, CancellationToken cancellationToken = default(CancellationToken));
    Task<ObjectManipulabilityDto> GetShiftSequenceDefinitionSettingsEditabilityWithReasonsAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
  }
}
