/*
 * Unknown is 1, so StaffIsNotExisting and ContractIsNotExisting follow as 2 and 3.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Error
{
    public enum ContractAssignmentImportErrorType
    {
        Unknown = 1,

        StaffIsNotExisting,

        ContractIsNotExisting
    }
}
