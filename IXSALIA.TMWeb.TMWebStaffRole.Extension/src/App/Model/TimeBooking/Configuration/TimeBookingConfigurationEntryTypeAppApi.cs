/*
 * Configuration entry kinds for apps, numbered from 1, so the default value 0 names no member.
 */
namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.TimeBooking.Configuration
{
    public enum TimeBookingConfigurationEntryTypeAppApi
    {
        ComeAndGo = 1,
        CommonWorkBooking = 2,
        OfficialAbsence = 3,
    }
}
