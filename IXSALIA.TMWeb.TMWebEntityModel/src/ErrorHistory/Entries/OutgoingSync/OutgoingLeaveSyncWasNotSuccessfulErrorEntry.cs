/*
 * Records that sending leave data to a sync service failed for a list of staff, and which kind of
 * change was being sent. The constructor and ToDto mirror each other. The base class handles the
 * common values, and each staff member is converted one by one through BasicStaff's dto
 * constructor and its ToDto.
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
    /// Sending leave data of the named staff to a sync service failed.
    /// </summary>
    [Table("OutgoingLeaveSyncWasNotSuccessfulErrorEntry")]
    public class OutgoingLeaveSyncWasNotSuccessfulErrorEntry : ErrorEntry
    {
        public OutgoingLeaveSyncWasNotSuccessfulErrorEntry()
        {
            Staff = new List<BasicStaff>();
        }

        public OutgoingLeaveSyncWasNotSuccessfulErrorEntry(OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto dto)
            : base(dto)
        {
            SyncServiceType = dto.SyncServiceType;
            ChangedEvent = dto.ChangedEvent;
            // A null staff list in the dto yields an empty list, so Staff is never null right
            // after construction.
            Staff = (dto.Staff ?? Enumerable.Empty<BasicStaffDto>()).Select(staff => new BasicStaff(staff)).ToList();
        }

        public SyncServiceType SyncServiceType { get; set; }

        public SyncServiceChangedEventType ChangedEvent { get; set; }

        public virtual IList<BasicStaff> Staff { get; set; }

        public OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto ToDto()
        {
            var dto = ExportTo(new OutgoingLeaveSyncWasNotSuccessfulErrorEntryDto());
            dto.SyncServiceType = SyncServiceType;
            dto.ChangedEvent = ChangedEvent;
            // A null Staff collection is exported as an empty list, so the dto never receives
            // null.
            dto.Staff = (Staff ?? new List<BasicStaff>()).Select(staff => staff.ToDto()).ToList();
            return dto;
        }
    }
}
