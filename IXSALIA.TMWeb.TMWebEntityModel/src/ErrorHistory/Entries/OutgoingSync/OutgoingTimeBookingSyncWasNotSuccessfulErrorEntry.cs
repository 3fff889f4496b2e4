/*
 * Records that sending time bookings to a sync service failed, holding the bookings concerned and
 * the kind of change. The common values go through the base class. Each booking is converted one
 * by one between BasicTimeBookingDto and BasicTimeBooking, in the constructor and in ToDto, so
 * both lists keep the same order and length.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.BasicCopy;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.OutgoingSync;
using IXSALIA.TMWeb.TMWebModel.Sync;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.OutgoingSync
{
    /// <summary>
    /// Sending the named time bookings to a sync service failed.
    /// </summary>
    [Table("OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry")]
    public class OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry : ErrorEntry
    {
        public OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry()
        {
            TimeBookings = new List<BasicTimeBooking>();
        }

        public OutgoingTimeBookingSyncWasNotSuccessfulErrorEntry(OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto dto)
            : base(dto)
        {
            SyncServiceType = dto.SyncServiceType;
            ChangedEvent = dto.ChangedEvent;
            // A dto without time bookings gives an empty list, so TimeBookings is never null right
            // after construction.
            TimeBookings = (dto.TimeBookings ?? Enumerable.Empty<BasicTimeBookingDto>()).Select(timeBooking => new BasicTimeBooking(timeBooking)).ToList();
        }

        public SyncServiceType SyncServiceType { get; set; }

        public SyncServiceChangedEventType ChangedEvent { get; set; }

        public virtual IList<BasicTimeBooking> TimeBookings { get; set; }

        public OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto ToDto()
        {
            var dto = ExportTo(new OutgoingTimeBookingSyncWasNotSuccessfulErrorEntryDto());
            dto.SyncServiceType = SyncServiceType;
            dto.ChangedEvent = ChangedEvent;
            // A null TimeBookings collection is exported as an empty list, never as null.
            dto.TimeBookings = (TimeBookings ?? new List<BasicTimeBooking>()).Select(timeBooking => timeBooking.ToDto()).ToList();
            return dto;
        }
    }
}
