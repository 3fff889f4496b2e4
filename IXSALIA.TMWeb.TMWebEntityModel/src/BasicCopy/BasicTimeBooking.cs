/*
 * Keeps a flat copy of a time booking's basic data and of its staff member's basic data, built
 * from the booking dto and turned back into it. The staff values are columns of the copy itself,
 * so they stay as they were when the copy was made.
 */
using System;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebEntityModel.BasicCopy
{
    /// <summary>
    /// A copy of the basic data of a time booking as an error entry names it, with the basic data
    /// of its staff member.
    /// </summary>
    public class BasicTimeBooking
    {
        public BasicTimeBooking()
        {
        }

        public BasicTimeBooking(BasicTimeBookingDto dto)
        {
            BookingType = dto.BookingType;
            RelevantTimestamp = dto.RelevantTimestamp;
            Origin = dto.Origin;
            // Without a staff member in the dto, the staff fields keep their defaults: a zero id
            // and number, and null names.
            if (dto.Staff != null)
            {
                StaffId = dto.Staff.Id;
                StaffForename = dto.Staff.Forename;
                StaffSurname = dto.Staff.Surname;
                StaffNumber = dto.Staff.StaffNumber;
            }
        }

        public long Id { get; set; }

        public BookingType BookingType { get; set; }

        public DateTimeOffset RelevantTimestamp { get; set; }

        public BookingOriginType Origin { get; set; }

        public long StaffId { get; set; }

        public string StaffForename { get; set; }

        public string StaffSurname { get; set; }

        public long StaffNumber { get; set; }

        public BasicTimeBookingDto ToDto()
        {
            // A staff dto is always created, even for a copy made without one; it then carries
            // StaffId 0 and null names.
            return new BasicTimeBookingDto
            {
                BookingType = BookingType,
                RelevantTimestamp = RelevantTimestamp,
                Origin = Origin,
                Staff = new BasicStaffDto
                {
                    Id = StaffId,
                    Forename = StaffForename,
                    Surname = StaffSurname,
                    StaffNumber = StaffNumber
                }
            };
        }
    }
}
