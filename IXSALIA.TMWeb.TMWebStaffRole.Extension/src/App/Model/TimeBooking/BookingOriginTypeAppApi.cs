using IXSALIA.Library.Utils.Security;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.TimeBooking
{
    /// <summary>
    /// The booking origin type.
    /// </summary>
    public enum BookingOriginTypeAppApi
    {
        /// <summary>
        /// The hardware terminal.
        /// </summary>
        [FunctionDescribableEnum(Description = "Hardware terminal")]
        HardwareTerminal = 0,
        /// <summary>
        /// The online web booking.
        /// </summary>
        [FunctionDescribableEnum(Description = "Online web booking")]
        OnlineWebBooking = 1,
        /// <summary>
        /// The offline web booking.
        /// </summary>
        [FunctionDescribableEnum(Description = "Offline web booking")]
        OfflineWebBooking = 2,
        /// <summary>
        /// The booking origin is unknown.
        /// </summary>
        [FunctionDescribableEnum(Description = "Unknown")]
        Unknown = 3,
        /// <summary>
        /// The booking origin is an external system.
        /// </summary>
        [FunctionDescribableEnum(Description = "External system")]
        ExternalSystem = 4,
        /// <summary>
        /// The booking origin is the (global) app
        /// </summary>
        [FunctionDescribableEnum(Description = "App")]
        App = 5,
    }
}
