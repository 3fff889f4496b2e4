/*
 * Records that sending time account data to a sync service failed, with the staff whose accounts
 * were affected and the kind of change. The common values are handled by the base class. The
 * constructor and ToDto convert each staff member individually in both directions, keeping the
 * list order.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.TMWeb.TMWebEntityModel.BasicCopy;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.OutgoingSync;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Sync;

namespace IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.OutgoingSync
{
    /// <summary>
    /// Sending time account data of the named staff to a sync service failed.
    /// </summary>
    [Table("OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry")]
    public class OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry : ErrorEntry
    {
        public OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry()
        {
            Staff = new List<BasicStaff>();
        }

        public OutgoingTimeAccountSyncWasNotSuccessfulErrorEntry(OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto dto)
            : base(dto)
        {
            SyncServiceType = dto.SyncServiceType;
            ChangedEvent = dto.ChangedEvent;
            // A missing staff list in the dto is treated as empty, so Staff holds a list after
            // construction.
            Staff = (dto.Staff ?? Enumerable.Empty<BasicStaffDto>()).Select(staff => new BasicStaff(staff)).ToList();
        }

        public SyncServiceType SyncServiceType { get; set; }

        public SyncServiceChangedEventType ChangedEvent { get; set; }

        public virtual IList<BasicStaff> Staff { get; set; }

        public OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto ToDto()
        {
            var dto = ExportTo(new OutgoingTimeAccountSyncWasNotSuccessfulErrorEntryDto());
            dto.SyncServiceType = SyncServiceType;
            dto.ChangedEvent = ChangedEvent;
            // Null Staff is exported as an empty list rather than null.
            dto.Staff = (Staff ?? new List<BasicStaff>()).Select(staff => staff.ToDto()).ToList();
            return dto;
        }
    }
}
