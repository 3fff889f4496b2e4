/*
 * Reasons a weekly work schedule was imported only partly: its daily schedules could not be
 * created (1), could not be assigned (2), or are invalid (3).
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.PartialImport
{
    public enum PartialImportOfWeeklyWorkScheduleReasonType
    {
        DailyWorkScheduleOfWeeklyWorkScheduleCouldNotBeCreated = 1,

        DailyWorkScheduleOfWeeklyWorkScheduleCouldNotBeAssigned = 2,

        DailyWorkSchedulesAreInvalid = 3
    }
}
