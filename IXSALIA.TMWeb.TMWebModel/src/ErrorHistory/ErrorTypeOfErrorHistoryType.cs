/*
 * Error history types in blocks by hundreds. A member without a value takes the previous value
 * plus one, so CannotCloseTimeAccountsDueToInternalError is 201 and the four outgoing sync
 * failures after 400 are 401 to 404.
 */
namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory
{
    public enum ErrorTypeOfErrorHistoryType
    {
        CannotCloseTimeAccountsDueToFaultyConfiguration = 200,

        CannotCloseTimeAccountsDueToInternalError,

        TimeBookingsCouldNotBeImported = 300,

        FullOutgoingSyncWasNotSuccessful = 400,

        OutgoingStaffSyncWasNotSuccessful,

        OutgoingLeaveSyncWasNotSuccessful,

        OutgoingTimeAccountSyncWasNotSuccessful,

        OutgoingTimeBookingSyncWasNotSuccessful,

        SyncServiceWasNotConnected = 500,
    }
}
