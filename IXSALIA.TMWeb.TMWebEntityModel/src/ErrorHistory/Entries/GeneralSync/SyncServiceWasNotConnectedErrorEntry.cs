/*
 * Records that the sync service was not connected. The entry carries only the values every error
 * entry has, so the constructor hands the dto to the base constructor and ToDto leaves everything
 * to ExportTo.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.GeneralSync;

namespace IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.GeneralSync
{
    /// <summary>
    /// The sync service was not connected.
    /// </summary>
    [Table("SyncServiceWasNotConnectedErrorEntry")]
    public class SyncServiceWasNotConnectedErrorEntry : ErrorEntry
    {
        public SyncServiceWasNotConnectedErrorEntry()
        {
        }

        public SyncServiceWasNotConnectedErrorEntry(SyncServiceWasNotConnectedErrorEntryDto dto)
            : base(dto)
        {
        }

        public SyncServiceWasNotConnectedErrorEntryDto ToDto()
        {
            return ExportTo(new SyncServiceWasNotConnectedErrorEntryDto());
        }
    }
}
