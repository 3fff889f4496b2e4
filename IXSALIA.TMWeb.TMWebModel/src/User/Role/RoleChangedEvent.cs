/*
 * Change notification for a role; only the kind-and-role constructor is exposed, so OldDto stays
 * unset.
 */
namespace IXSALIA.TMWeb.TMWebModel.User.Role {
    public class RoleChangedEvent : DtoChangedEvent<RoleDto> {
        public RoleChangedEvent(ChangedEventType changedEvent, RoleDto role) : base(changedEvent, role) {
        }
    }
}
