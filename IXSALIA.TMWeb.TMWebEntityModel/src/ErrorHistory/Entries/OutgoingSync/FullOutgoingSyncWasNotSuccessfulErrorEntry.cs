/*
 * Records that a full outgoing sync to a sync service failed. Beyond the common values it stores
 * only the sync service type, which the constructor copies in and ToDto adds after ExportTo has
 * filled the shared values.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.OutgoingSync;
using IXSALIA.TMWeb.TMWebModel.Sync;

namespace IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.OutgoingSync
{
    /// <summary>
    /// A full sync towards a sync service failed.
    /// </summary>
    [Table("FullOutgoingSyncWasNotSuccessfulErrorEntry")]
    public class FullOutgoingSyncWasNotSuccessfulErrorEntry : ErrorEntry
    {
        public FullOutgoingSyncWasNotSuccessfulErrorEntry()
        {
        }

        public FullOutgoingSyncWasNotSuccessfulErrorEntry(FullOutgoingSyncWasNotSuccessfulErrorEntryDto dto)
            : base(dto)
        {
            SyncServiceType = dto.SyncServiceType;
        }

        public SyncServiceType SyncServiceType { get; set; }

        public FullOutgoingSyncWasNotSuccessfulErrorEntryDto ToDto()
        {
            // ExportTo returns the dto it was given, so the assignment below completes the same
            // object that is returned.
            var dto = ExportTo(new FullOutgoingSyncWasNotSuccessfulErrorEntryDto());
            dto.SyncServiceType = SyncServiceType;
            return dto;
        }
    }
}
