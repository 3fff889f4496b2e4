/*
 * Correction import errors numbered 1 to 3: unknown, staff not existing, and working day invalid.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    public enum FixedTimeAccountCorrectionErrorType
    {
        Unknown = 1,

        StaffIsNotExisting = 2,

        WorkingDayInvalid = 3
    }
}
