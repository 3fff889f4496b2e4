/*
 * Reasons a weekly work schedule was not imported: Unknown 1 or InternalException 2.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public enum NonImportableCalveMex5WeeklyWorkScheduleErrorType
    {
        Unknown = 1,

        InternalException = 2
    }
}
