namespace IXSALIA.TMWeb.TMWebExporter.Model.Calculation.WorkingDay
{
    /// <summary>
    /// Unknown covers days that cannot be placed in time. Home (the days whose time account
    /// corrections are listed) and Relevant (the days whose times, balance and premiums are
    /// printed) name the past working days of the reported month, whose evaluation is complete.
    /// </summary>
    public enum WorkingDayChronologicalStateType
    {
        PastWorkingDay = 1,
        CurrentWorkingDay = 2,
        ProspectiveWorkingDay = 3,
        Unknown = 4,
        Home = 5,
        Relevant = Home
    }
}
