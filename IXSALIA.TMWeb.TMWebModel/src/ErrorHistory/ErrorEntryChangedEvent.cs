/*
 * Passes a change kind and the affected error entry straight to the generic event base.
 */
namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory
{
    public class ErrorEntryChangedEvent : DtoChangedEvent<ErrorEntryDto>
    {
        public ErrorEntryChangedEvent(ChangedEventType changedEvent, ErrorEntryDto errorEntry) : base(changedEvent, errorEntry)
        {
        }
    }
}
