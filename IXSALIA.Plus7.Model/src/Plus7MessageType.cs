namespace IXSALIA.Plus7.Model {
    /// <summary>
    /// Numeric values identify the message kind between terminals, syncer and backend, so existing
    /// values must never be renumbered or reused. Ranges group the direction: small values for sync
    /// handshakes, 1000s server to client, 2000s client to server, 3000s service to client. Values
    /// 1 to 5 sit outside those ranges, so a range check on the number alone would misclassify
    /// them. Entries marked DeprecatedSyncApi still need their numbers kept so older terminals can
    /// be understood. FullSyncV2 at 1009 follows 1008, so new message kinds go after the highest
    /// value in their range rather than into gaps.
    /// </summary>
    public enum Plus7MessageType {
        /// <summary>
        /// Background service/Syncer tells terminal that it is ready to perform
        /// a full sync.
        /// </summary>
        RequestFullSync = 0x1,

        /// <summary>
        /// Terminal sends booking data for a full sync to the background service/syncer.
        /// </summary>
        SendTimeBookingsToBackend = 0x2,

        /// <summary>
        /// The amount of assigned premium terminals was changed.
        /// </summary>
        AssignedPremiumTerminalAmountChanged = 0x3,

        /// <summary>
        /// Background service/Syncer tells terminal that it is ready to send
        /// identification information for desired staff.
        /// </summary>
        RequestStaffInfoDataToBackend = 0x4,

        /// <summary>
        /// The amount of used premium terminals was changed.
        /// </summary>
        UsedPremiumTerminalAmountChanged = 0x5,
        
        #region Server to client

        /// <summary>
        /// Backend sends all assigned staff members to terminal.
        /// Addresses RS485 syncer as well as local GUI.
        /// </summary>
        [DeprecatedSyncApi]
        FullSyncV1 = 1000,

        /// <summary>
        /// Backend sends identification information about a staff member.
        /// </summary>
        [DeprecatedSyncApi]
        KnownRfidIdentificationTokenChanged = 1001,

        /// <summary>
        /// Backend sends identification information about a staff member.
        /// </summary>
        [DeprecatedSyncApi]
        KnownNfcIdentificationTokenChanged = 1002,

        /// <summary>
        /// Informs clients about an updated booking count for a given terminal.
        /// </summary>
        TimeBookingsWereProcessed = 1003,

        /// <summary>
        /// TM-Web has connected or disconnected.
        /// </summary>
        CalvemexWebConnectionStateChanged = 1004,

        /// <summary>
        /// The answer to a ping client to server message.
        /// </summary>
        Pong = 1005,

        /// <summary>
        /// Sets the settings of a terminal.
        /// </summary>
        SetTerminalSettings = 1006,

        /// <summary>
        /// Informs the terminal about the identification token and absence
        /// information of a staff member.
        /// </summary>
        SendStaffInfoData = 1007,

        /// <summary>
        /// Toggles a terminal's "premium" status to indicate that it supports
        /// premium features.
        /// </summary>
        PremiumStatusChanged = 1008,

        /// <summary>
        /// Backend sends all assigned staff members to terminal.
        /// Refactored for Frontier OS. Use a newer version to get
        /// absence 2.0 support.
        /// </summary>
        FullSyncV2 = 1009,

        /// <summary>
        /// Informs all terminals about updated staff meta data.
        /// </summary>
        KnownStaffChanged = 1010,

        #endregion

        #region Client to server

        /// <summary>
        /// Terminal greets server on startup.
        /// </summary>
        TerminalHello = 2000,

        /// <summary>
        /// Terminal sends booking data to background service/syncer.
        /// </summary>
        SendTimeBookingsToSync = 2001,

        /// <summary>
        /// Terminal pings server.
        /// </summary>
        Ping = 2002,

        /// <summary>
        /// Terminal requests data about himself.
        /// </summary>
        RequestTerminalData = 2003,

        /// <summary>
        /// Terminal tells background service/syncer that it is ready to send
        /// identification information about a staff member.
        /// </summary>
        RequestStaffInfoDataToSync = 2004,

        #endregion

        #region Service to client

        /// <summary>
        /// Tells services to communicate to the clients about the changed
        /// premium terminal amount limit.
        /// </summary>
        PremiumTerminalLimitChanged = 3000

        #endregion
    }
}
