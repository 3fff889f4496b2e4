/*
 * Event type for changes to a shift sequence definition DTO, built either from an explicit change
 * type or from a new/old pair, all handled by DtoChangedEvent.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition
{
    public class ShiftSequenceDefinitionChangedEvent : DtoChangedEvent<ShiftSequenceDefinitionDto>
    {
        #region [Constructors]

        /// <summary>
        /// Takes an explicit ChangedEventType with a single DTO and supplies no previous value.
        /// </summary>
        public ShiftSequenceDefinitionChangedEvent(ChangedEventType changedEvent, ShiftSequenceDefinitionDto shiftSequenceDefinition) : base(changedEvent, shiftSequenceDefinition)
        {
        }

        /// <summary>
        /// Takes the current DTO first and the old one second, passing both unchanged to the base.
        /// </summary>
        public ShiftSequenceDefinitionChangedEvent(ShiftSequenceDefinitionDto shiftSequenceDefinition, ShiftSequenceDefinitionDto oldShiftSequenceDefinition) : base(shiftSequenceDefinition, oldShiftSequenceDefinition)
        {
        }

        #endregion [Constructors]
    }
}
