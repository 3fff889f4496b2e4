/*
 * Transponder kinds RFID and NFC, numbered from one; the default zero matches neither.
 */
namespace IXSALIA.Plus7.Model.Dto.TimeBooking
{
    public enum Plus7TransponderType
    {
        RFID = 1,
        NFC = 2
    }
}
