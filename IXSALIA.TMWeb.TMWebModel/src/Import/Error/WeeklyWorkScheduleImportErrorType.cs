/*
 * Weekly work schedule import errors; only Unknown, with value 1, is defined.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    public enum WeeklyWorkScheduleImportErrorType
    {
        Unknown = 1,
    }
}
