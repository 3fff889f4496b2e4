/*
 * Import outcomes 1 to 3 numbered as in ConversionValidityType, plus NotPerformed 4.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import
{
    public enum ImportValidityType
    {
        Successful = 1,
        PartiallySuccessful = 2,
        Failed = 3,
        NotPerformed = 4,
    }
}
