/*
 * The same names and the values 1 to 3 as FixedTimeAccountCorrectionErrorType in Import.Error.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public enum NonImportableCalveMex5FixedTimeAccountCorrectionErrorType
    {
        Unknown = 1,

        StaffIsNotExisting = 2,

        WorkingDayInvalid = 3
    }
}
