/*
 * Leave information import errors: Unknown 1 or StaffIsNotExisting 2.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    public enum StaffLeaveInformationImportErrorType
    {
        Unknown = 1,

        StaffIsNotExisting = 2
    }
}
