/*
 * Booking kinds in which Come is 3 and Go is 2, with Normal 0 as the default.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public enum Calvemex5BookingType
    {
        Normal = 0,

        OfficialAbsence = 1,

        Go = 2,

        Come = 3
    }
}
