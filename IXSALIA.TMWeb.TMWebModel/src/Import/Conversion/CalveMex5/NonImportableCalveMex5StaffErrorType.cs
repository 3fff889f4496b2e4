/*
 * Reasons a staff record was not imported, numbered 1 to 3.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public enum NonImportableCalveMex5StaffErrorType
    {
        Unknown = 1,

        InternalException = 2,

        InvalidFile = 3
    }
}
