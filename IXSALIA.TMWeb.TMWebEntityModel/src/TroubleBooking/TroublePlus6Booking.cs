using System;
using System.ComponentModel.DataAnnotations;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking.Plus6;

namespace IXSALIA.TMWeb.TMWebEntityModel.TroubleBooking
{
    /// <summary>
    /// A booking received from Plus6 that could not be imported, kept with the reason until it is
    /// corrected or deleted.
    /// </summary>
    public class TroublePlus6Booking
    {
        public TroublePlus6Booking()
        {
        }

        /// <summary>
        /// The dto's Id is not taken over; the database assigns it.
        /// </summary>
        public TroublePlus6Booking(TroublePlus6BookingDto dto)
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

        public int MediaId { get; set; }

        public int StaffNumber { get; set; }

        public DateTime BookingTimestamp { get; set; }

        public Plus6BookingType BookingType { get; set; }

        public int TerminalId { get; set; }

        /// <summary>
        /// Replaces the booking data; the trouble type and the transfer time stay as they are.
        /// </summary>
        public void ImportEditPlus6TroubleBookingDto(EditPlus6TroubleBookingDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            ImportBooking(dto.Booking);
        }

        public TroublePlus6BookingDto ToDto()
        {
            return new TroublePlus6BookingDto
            {
                Id = Id,
                Transferred = Transferred,
                TroubleType = TroubleType,
                Booking = new Plus6TimeBookingDto
                {
                    MediaId = MediaId,
                    StaffNumber = StaffNumber,
                    BookingTimestamp = BookingTimestamp,
                    BookingType = BookingType,
                    TerminalId = TerminalId
                }
            };
        }

        private void ImportBooking(Plus6TimeBookingDto booking)
        {
            CheckUtils.EnsureNotNull(booking);

            MediaId = booking.MediaId;
            StaffNumber = booking.StaffNumber;
            BookingTimestamp = booking.BookingTimestamp;
            BookingType = booking.BookingType;
            TerminalId = booking.TerminalId;
        }
    }
}
