/*
 * Stores a snapshot of a time booking's values for the change history and turns it back into a dto
 * with the same values. The snapshot's own Id is separate from the booking's id, which is kept in
 * TimeBookingId and given back as the dto's Id. The dto therefore names the booking, not the
 * snapshot row.
 */
using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Booking
{
    /// <summary>
    /// A copy of a time booking as it was before or after a change. The booking's own id is kept
    /// in TimeBookingId; the copy does not depend on the booking still existing.
    /// </summary>
    public class TimeBookingForChangeHistory
    {
        public TimeBookingForChangeHistory()
        {
        }

        public TimeBookingForChangeHistory(TimeBookingDto dto)
        {
            // The dto is checked before any value is read from it.
            CheckUtils.EnsureNotNull(dto);

            // The booking's id goes to TimeBookingId; the snapshot's own Id is left at zero.
            TimeBookingId = dto.Id;
            StaffId = dto.StaffId;
            Origin = dto.Origin;
            BookingType = dto.BookingType;
            TerminalId = dto.TerminalId;
            // The client, server and relevant timestamps are each kept as a DateTimeOffset, so
            // their offsets stay with them.
            ClientTimestamp = dto.ClientTimestamp;
            ServerTimestamp = dto.ServerTimestamp;
            RelevantTimestamp = dto.RelevantTimestamp;
            IsSupplemented = dto.IsSupplemented;
            IsEdited = dto.IsEdited;
            IsDeleted = dto.IsDeleted;
            IsStaffCreatorOfBooking = dto.IsStaffCreatorOfBooking;
        }

        public long Id { get; set; }

        public long TimeBookingId { get; set; }

        public long StaffId { get; set; }

        public BookingOriginType Origin { get; set; }

        public BookingType BookingType { get; set; }

        public long TerminalId { get; set; }

        public DateTimeOffset ClientTimestamp { get; set; }

        public DateTimeOffset ServerTimestamp { get; set; }

        public DateTimeOffset RelevantTimestamp { get; set; }

        public bool IsSupplemented { get; set; }

        public bool IsEdited { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsStaffCreatorOfBooking { get; set; }

        public TimeBookingDto ToDto()
        {
            return new TimeBookingDto
            {
                Id = TimeBookingId,
                StaffId = StaffId,
                Origin = Origin,
                BookingType = BookingType,
                TerminalId = TerminalId,
                ClientTimestamp = ClientTimestamp,
                ServerTimestamp = ServerTimestamp,
                RelevantTimestamp = RelevantTimestamp,
                IsSupplemented = IsSupplemented,
                IsEdited = IsEdited,
                IsDeleted = IsDeleted,
                IsStaffCreatorOfBooking = IsStaffCreatorOfBooking
            };
        }
    }
}
