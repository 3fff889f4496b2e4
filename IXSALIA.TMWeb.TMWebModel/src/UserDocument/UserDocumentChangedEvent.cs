/*
 * Change event for a user document that passes the change kind and the document on to
 * DtoChangedEvent.
 */
namespace IXSALIA.TMWeb.TMWebModel.UserDocument {
    public class UserDocumentChangedEvent : DtoChangedEvent<UserDocumentDto> {
        public UserDocumentChangedEvent(ChangedEventType changedEvent, UserDocumentDto userDocumentDto) : base(changedEvent, userDocumentDto) { }
    }
}
