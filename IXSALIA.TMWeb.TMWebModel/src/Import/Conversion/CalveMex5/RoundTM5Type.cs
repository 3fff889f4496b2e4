/*
 * Rounding settings numbered 1 to 5 with None first; 0 names no member.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public enum RoundTM5Type
    {
        None = 1,

        RoundArtRoundUp = 2,

        RoundArtRoundDown = 3,

        RoundArtUp = 4,

        RoundArtDown = 5
    }
}
