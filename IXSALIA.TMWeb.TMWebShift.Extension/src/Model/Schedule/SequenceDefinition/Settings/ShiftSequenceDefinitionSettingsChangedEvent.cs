/*
 * Event type that carries the current and previous settings DTO of a shift sequence definition,
 * with no logic of its own beyond the generic DtoChangedEvent base.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition.Settings
{
    public class ShiftSequenceDefinitionSettingsChangedEvent : DtoChangedEvent<GetShiftSequenceDefinitionSettingsDto>
    {
        #region [Constructors]

        /// <summary>
        /// Forwards both DTOs to the base unchanged, current first and old second, so callers must
        /// keep that order.
        /// </summary>
        public ShiftSequenceDefinitionSettingsChangedEvent(GetShiftSequenceDefinitionSettingsDto shiftSequenceDefinitionSettings, GetShiftSequenceDefinitionSettingsDto oldShiftSequenceDefinitionSettings) : base(shiftSequenceDefinitionSettings, oldShiftSequenceDefinitionSettings)
        {
        }

        #endregion [Constructors]
    }
}
