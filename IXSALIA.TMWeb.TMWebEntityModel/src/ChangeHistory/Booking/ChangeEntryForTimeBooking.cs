/*
 * Links a change entry to snapshots of a time booking taken before and after the change. It
 * converts the entry into its dto and maps the stored change type to the time booking change type.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.TimeBooking;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Booking
{
    /// <summary>
    /// A supplemented, edited or deleted time booking, with copies of the booking before and after.
    /// </summary>
    public class ChangeEntryForTimeBooking : ChangeEntry
    {
        public long? OldTimeBookingId { get; set; }

        [ForeignKey(nameof(OldTimeBookingId))]
        public virtual TimeBookingForChangeHistory OldTimeBooking { get; set; }

        public long? NewTimeBookingId { get; set; }

        [ForeignKey(nameof(NewTimeBookingId))]
        public virtual TimeBookingForChangeHistory NewTimeBooking { get; set; }

        public ChangeHistoryEntryForTimeBookingDto ToDto()
        {
            var dto = ToDto<ChangeHistoryEntryForTimeBookingDto>();
            // Throws for a stored change type of another subject.
            dto.ChangeType = ChangeTypeConverter.ConvertToTimeBookingChangeType(ChangeType);
            // A missing snapshot leaves that side of the dto null.
            dto.OldTimeBooking = OldTimeBooking?.ToDto();
            dto.NewTimeBooking = NewTimeBooking?.ToDto();
            return dto;
        }
    }
}
