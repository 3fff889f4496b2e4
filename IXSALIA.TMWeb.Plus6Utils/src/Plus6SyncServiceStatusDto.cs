using System;

namespace IXSALIA.TMWeb.Plus6Utils
{
    /// <summary>
    ///     Provides general information about the plus6 sync service.
    /// </summary>
    public class Plus6SyncServiceStatusDto
    {
        /// <summary>
        ///     Get/set if the access to the Plus6 database is ok.
        /// </summary>
        public bool IsAbleToAccessPlus6Database { get; set; }

        /// <summary>
        ///     Get/set if the time bookings can be synchronised.
        /// </summary>
        public bool IsAbleToSynchroniseTimeBookings { get; set; }

        /// <summary>
        ///     Get/set if the service is responding to requests.
        /// </summary>
        public bool IsResponding { get; set; }

        /// <summary>
        ///     Get/set the version of the sync service.
        /// </summary>
        public Version SyncServiceVersion { get; set; }
    }
}
