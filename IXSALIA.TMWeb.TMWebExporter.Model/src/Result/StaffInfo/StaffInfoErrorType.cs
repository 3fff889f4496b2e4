/*
 * Lists per-staff errors, grouped by thousands: the 1000s for fetching data, the 2000s for
 * generating documents and the 3000s for mail.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Result.StaffInfo
{
    public enum StaffInfoErrorType
    {
        InternalError = 1,
        GetDataForTimeBalanceListFailed = 1000,
        GetDataForTimeAccountInfoFailed = 1001,
        GetDataForLeaveInfoFailed = 1002,
        TimeBalanceListGenerationFailed = 2000,
        TimeAccountAndLeaveInfoGenerationFailed = 2001,
        MailAddressNotDefined = 3000,
        MailCouldNotBeSent = 3001
    }
}
