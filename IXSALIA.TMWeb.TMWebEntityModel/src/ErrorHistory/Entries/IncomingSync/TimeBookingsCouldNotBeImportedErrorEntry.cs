/*
 * Records which sync service delivered time bookings that could not be imported, and how many
 * there were. Those two values are copied to and from the dto on top of the common values the base
 * class handles.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.ErrorHistory.Entries.IncomingSync;
using IXSALIA.TMWeb.TMWebModel.Sync;

namespace IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Entries.IncomingSync
{
    /// <summary>
    /// Time bookings a sync service delivered could not be imported.
    /// </summary>
    [Table("TimeBookingsCouldNotBeImportedErrorEntry")]
    public class TimeBookingsCouldNotBeImportedErrorEntry : ErrorEntry
    {
        public TimeBookingsCouldNotBeImportedErrorEntry()
        {
        }

        /// <summary>
        /// The base constructor copies category, type and timestamp but not the Id, so an entry
        /// built from a dto keeps Id 0.
        /// </summary>
        public TimeBookingsCouldNotBeImportedErrorEntry(TimeBookingsCouldNotBeImportedErrorEntryDto dto)
            : base(dto)
        {
            SyncServiceType = dto.SyncServiceType;
            AmountOfNonImportableTimeBookings = dto.AmountOfNonImportableTimeBookings;
        }

        public SyncServiceType SyncServiceType { get; set; }

        public int AmountOfNonImportableTimeBookings { get; set; }

        public TimeBookingsCouldNotBeImportedErrorEntryDto ToDto()
        {
            // ExportTo fills the common values and returns this same dto, so the two values set
            // below land on the returned object.
            var dto = ExportTo(new TimeBookingsCouldNotBeImportedErrorEntryDto());
            dto.SyncServiceType = SyncServiceType;
            dto.AmountOfNonImportableTimeBookings = AmountOfNonImportableTimeBookings;
            return dto;
        }
    }
}
