/*
 * Serializable summary that pairs one ImportStaffDto with a sequence of time bookings and two
 * counts: the non-importable bookings and all bookings. Together the counts can express a share
 * such as 3 of 10.
 */
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    [Serializable]
    public class StaffWithNonImportableTimeBookingsDto
    {
        public StaffWithNonImportableTimeBookingsDto()
        {
        }

        public ImportStaffDto Staff { get; set; }
        public IEnumerable<ImportTimeBookingDto> TimeBookings { get; set; }
        public int AmountOfNonImportableTimeBookings { get; set; }
        public int AmountOfAllTimeBookings { get; set; }
    }
}
