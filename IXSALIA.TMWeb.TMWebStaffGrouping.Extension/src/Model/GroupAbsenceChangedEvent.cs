/*
 * Wraps a GroupAbsenceDto change as an event, passing its constructor arguments unchanged to the
 * DtoChangedEvent base.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model {
    /// <summary>
    /// eventdata for GroupAbsence changes
    /// </summary>
    public class GroupAbsenceChangedEvent : DtoChangedEvent<GroupAbsenceDto> {
        /// <summary>
        /// Pairs an explicit change type with the single absence it concerns.
        /// </summary>
        public GroupAbsenceChangedEvent(ChangedEventType changedEvent, GroupAbsenceDto groupAbsence) : base(
            changedEvent, groupAbsence) { }

        /// <summary>
        /// The edited absence goes first and the absence being edited second, in the order the base
        /// receives them.
        /// </summary>
        public GroupAbsenceChangedEvent(GroupAbsenceDto editedGroupAbsence, GroupAbsenceDto groupAbsenceToEdit) :
            base(editedGroupAbsence, groupAbsenceToEdit) { }
    }
}
