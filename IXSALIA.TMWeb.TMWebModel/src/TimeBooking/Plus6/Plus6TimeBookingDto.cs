using System;
using System.Diagnostics.CodeAnalysis;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6 {
    /// <summary>
    /// Plus6 booking as received from the terminal, identified by MediaId and StaffNumber.
    /// </summary>
    [SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
    public class Plus6TimeBookingDto {
        public Plus6TimeBookingDto() {
        }

        /// <summary>
        /// Internal Id of staff given by plus6 only.
        /// </summary>
        public int MediaId { get; set; }
        
        /// <summary>
        /// Number of staff. Extracted from transponder or entered via keyboard on terminal. 
        /// </summary>
        public int StaffNumber { get; set; }
        
        /// <summary>
        /// Timestamp when a time booking has been done on a terminal
        /// </summary>
        public DateTime BookingTimestamp { get; set; }

        /// <summary>
        /// Type of time booking
        /// </summary>
        public Plus6BookingType BookingType { get; set; }
        
        /// <summary>
        /// TimeManagement terminalId
        /// </summary>
        public int TerminalId { get; set; }
    }
}
