/*
 * Holiday kinds. The values 1 to 30 match HolidayDateType name for name, while 31 to 34 and 100 to
 * 106 exist only here, so casting one of those values to HolidayDateType gives no named member.
 */
namespace IXSALIA.TMWeb.TMWebModel.Holiday
{
    public enum HolidayType
    {
        CustomHoliday = 1,

        GoodFriday = 10,

        EasterSunday = 11,

        EasterMonday = 12,

        AscensionDay = 13,

        WhitSunday = 14,

        WhitMonday = 15,

        CorpusDomini = 16,

        RoseMonday = 20,

        ShroveTuesday = 21,

        PenanceDay = 30,

        ChristmasEve = 31,

        ChristmasDay = 32,

        BoxingDay = 33,

        Epiphany = 34,

        NewYear = 100,

        NewYearsEve = 101,

        GermanUnityDay = 102,

        AllSaintsDay = 103,

        LabourDay = 104,

        AssumptionOfMary = 105,

        ReformationDay = 106,
    }
}
