/*
 * Time balance entry changed event; the base gets either an event kind with one entry, or the new
 * entry followed by the old one.
 */
namespace IXSALIA.TMWeb.TMWebModel.TimeBalance
{
	public class TimeBalanceEntryChangedEvent : DtoChangedEvent<TimeBalanceEntryDto>
	{
		public TimeBalanceEntryChangedEvent(ChangedEventType changedEvent, TimeBalanceEntryDto timeBalanceEntry) : base(changedEvent, timeBalanceEntry)
		{
		}
		public TimeBalanceEntryChangedEvent(TimeBalanceEntryDto timeBalanceEntry, TimeBalanceEntryDto oldTimeBalanceEntry) : base(timeBalanceEntry, oldTimeBalanceEntry)
		{
		}
	}
}
