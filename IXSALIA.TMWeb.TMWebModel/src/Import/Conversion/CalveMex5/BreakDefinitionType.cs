/*
 * Break kinds for the CalveMex5 conversion, from None (0, the default) to Paid (4).
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public enum BreakDefinitionType
    {
        None = 0,

        Fixed = 1,

        Flexible = 2,

        WorkingHoursDepending = 3,

        Paid = 4
    }
}
