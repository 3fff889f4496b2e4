/*
 * Wraps a group mandatory overtime DTO in a change event, passing every argument unchanged to the
 * generic DtoChangedEvent base with no logic of its own.
 */
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime
{
    public class GroupMandatoryOvertimeChangedEvent : DtoChangedEvent<GroupMandatoryOvertimeDto>
    {
        /// <summary>
        /// Takes the change type explicitly along with one DTO.
        /// </summary>
        public GroupMandatoryOvertimeChangedEvent(ChangedEventType changedEvent, GroupMandatoryOvertimeDto groupMandatoryOvertime) : base(changedEvent, groupMandatoryOvertime)
        {
        }

        /// <summary>
        /// Takes the new and old DTOs instead of a change type.
        /// </summary>
        public GroupMandatoryOvertimeChangedEvent(GroupMandatoryOvertimeDto groupMandatoryOvertime, GroupMandatoryOvertimeDto oldGroupMandatoryOvertime) : base(groupMandatoryOvertime, oldGroupMandatoryOvertime)
        {
        }
    }
}
