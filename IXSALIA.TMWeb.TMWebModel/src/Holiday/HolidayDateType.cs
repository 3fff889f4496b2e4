/*
 * Holiday date kinds that have the same numbers as the same names in HolidayType; for example,
 * EasterMonday is 12 in both.
 */
namespace IXSALIA.TMWeb.TMWebModel.Holiday
{
    public enum HolidayDateType
    {
        CustomHolidayDate = 1,

        GoodFriday = 10,

        EasterSunday = 11,

        EasterMonday = 12,

        AscensionDay = 13,

        WhitSunday = 14,

        WhitMonday = 15,

        CorpusDomini = 16,

        RoseMonday = 20,

        ShroveTuesday = 21,

        PenanceDay = 30
    }
}
