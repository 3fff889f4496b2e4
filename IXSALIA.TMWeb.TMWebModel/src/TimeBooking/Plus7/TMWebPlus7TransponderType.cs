/*
 * Transponder kinds start at 1, so the default zero matches no member.
 */
namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7
{
    public enum TMWebPlus7TransponderType
    {
        RFID = 1,
        NFC = 2,
    }
}
