/*
 * Conversion outcome: Successful 1, PartiallySuccessful 2, Failed 3.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion
{
    public enum ConversionValidityType
    {
        Successful = 1,

        PartiallySuccessful = 2,

        Failed = 3,
    }
}
