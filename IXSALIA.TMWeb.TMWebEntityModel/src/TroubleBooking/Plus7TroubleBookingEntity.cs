using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus7;

namespace IXSALIA.TMWeb.TMWebEntityModel.TroubleBooking
{
    /// <summary>
    /// A booking received from Plus7 that could not be imported, kept with the reason until it is
    /// corrected or deleted.
    /// </summary>
    public class Plus7TroubleBookingEntity
    {
        public Plus7TroubleBookingEntity()
        {
        }

        /// <summary>
        /// The dto's Id is not taken over; the database assigns it.
        /// </summary>
        public Plus7TroubleBookingEntity(Plus7TroubleBookingDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Transferred = dto.Transferred;
            TroubleType = dto.TroubleType;
            ImportBooking(dto.Booking);
        }

        [Key]
        public long Id { get; set; }

        public DateTime Transferred { get; set; }

        public TroubleType TroubleType { get; set; }

        public DateTimeOffset BookingTimestamp { get; set; }

        public TMWebPlus7BookingType BookingType { get; set; }

        /// <summary>
        /// Stored as columns of this row; never null, since EF cannot save a null complex type.
        /// </summary>
        public Plus7UidEntity UID { get; set; } = new Plus7UidEntity();

        public long TerminalId { get; set; }

        public long? InternalIdOnTerminal { get; set; }

        /// <summary>
        /// Replaces the booking data; the trouble type and the transfer time stay as they are.
        /// </summary>
        public void ImportEditPlus7TroubleBookingDto(EditPlus7TroubleBookingDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            ImportBooking(dto.Booking);
        }

        public Plus7TroubleBookingDto ToDto()
        {
            return new Plus7TroubleBookingDto
            {
                Id = Id,
                Transferred = Transferred,
                TroubleType = TroubleType,
                Booking = new TMWebPlus7TimeBookingDto
                {
                    BookingTimestamp = BookingTimestamp,
                    BookingType = BookingType,
                    UID = new TMWebUidDto
                    {
                        TransponderType = UID.TransponderType,
                        TransponderNumber = UID.TransponderNumber,
                        NfcIdentificationToken = UID.NfcIdentificationToken
                    },
                    TerminalId = TerminalId,
                    InternalIdOnTerminal = InternalIdOnTerminal
                }
            };
        }

        private void ImportBooking(TMWebPlus7TimeBookingDto booking)
        {
            CheckUtils.EnsureNotNull(booking);
            CheckUtils.EnsureNotNull(booking.UID);

            BookingTimestamp = booking.BookingTimestamp;
            BookingType = booking.BookingType;
            UID = new Plus7UidEntity
            {
                TransponderType = booking.UID.TransponderType,
                TransponderNumber = booking.UID.TransponderNumber,
                NfcIdentificationToken = booking.UID.NfcIdentificationToken
            };
            TerminalId = booking.TerminalId;
            InternalIdOnTerminal = booking.InternalIdOnTerminal;
        }
    }

    /// <summary>
    /// The transponder a Plus7 booking was made with.
    /// </summary>
    [ComplexType]
    public class Plus7UidEntity
    {
        public TMWebPlus7TransponderType TransponderType { get; set; }

        public long? TransponderNumber { get; set; }

        public byte[] NfcIdentificationToken { get; set; }
    }
}
