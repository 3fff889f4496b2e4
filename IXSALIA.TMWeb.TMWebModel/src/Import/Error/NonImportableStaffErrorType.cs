/*
 * Staff import errors; only Unknown, with value 1, exists.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    public enum NonImportableStaffErrorType
    {
        Unknown = 1
    }
}
