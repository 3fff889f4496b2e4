/*
 * Message kinds in the app protocol: 1 is API information, and update notifications form a
 * separate block from 100 to 105.
 */
namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol
{
    public enum AppMessageType
    {
        ApiInformation = 1,
        UpdatedStaffLeaveInformation = 100,
        UpdatedStaff = 101,
        UpdatedUser = 102,
        UpdatedTimeAccountInformation = 103,
        UpdatedLastWorkingTimes = 104,
        UpdatedLastTotalTimes = 105,
    }
}
