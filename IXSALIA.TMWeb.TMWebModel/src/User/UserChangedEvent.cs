/*
 * Change notification for a detailed user, passing the change kind and user to the base.
 */
namespace IXSALIA.TMWeb.TMWebModel.User {
    public class UserChangedEvent : DtoChangedEvent<DetailedUserDto> {
        public UserChangedEvent(ChangedEventType changedEvent, DetailedUserDto user) : base(changedEvent, user) {

        }
    }
}
