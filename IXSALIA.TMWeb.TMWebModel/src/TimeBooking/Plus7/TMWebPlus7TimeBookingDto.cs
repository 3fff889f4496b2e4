using System;
using System.Diagnostics.CodeAnalysis;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7 {
    /// <summary>
    /// Plus7 terminal booking as received before it is analysed against TMWeb staff.
    /// </summary>
    [SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
    public class TMWebPlus7TimeBookingDto {

        /// <summary>
        /// Plus7 booking as sent by the terminal; the booking is linked to a staff through UID or
        /// InternalIdOnTerminal.
        /// </summary>
        public TMWebPlus7TimeBookingDto() {
        }

        /// <summary>
        /// Timestamp when a time booking has been done on a terminal
        /// </summary>
        public DateTimeOffset BookingTimestamp { get; set; }

        /// <summary>
        /// Type of time booking
        /// </summary>
        public TMWebPlus7BookingType BookingType { get; set; }

        /// <summary>
        /// Unique id that has been read from transponder or NFC or internal id of staff 
        /// (in general PIN code of a user). 
        /// Type indicates type of card id. Can be null if some error has occurred during EIB transformation.
        /// </summary>
        public TMWebUidDto UID { get; set; }

        /// <summary>
        /// TimeManagement terminalId
        /// </summary>
        public long TerminalId { get; set; }

        /// <summary>
        /// Unique attribute that does not change when information of a staff have been changed.
        /// E.g. when a staff is deleted and afterwards the staff is transferred completely to TimeManagement, 
        /// attribute has still the same value as before deleting the staff.
        /// Goal of this property is the identification of a staff object of one in another system,
        /// in our case TMWeb2Plus7 and plus7MC, that is expect by both systems to be equal 
        /// This is not possible by using the Id which will be always unique in one system, 
        /// but maybe not in the other due to different staff deletion strategies.
        /// E.g. TMWeb2Plus7 stores deleted staffs, whilst plus7MC deletes the completely.
        /// Therefore plus7 managed staffs with ids that plus7MC also might have for other non-plus7 managed staffs
        /// </summary>
        public long? InternalIdOnTerminal { get; set; }

	}
}
