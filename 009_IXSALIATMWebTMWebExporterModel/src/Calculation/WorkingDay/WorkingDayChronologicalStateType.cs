namespace IXSALIA.TMWeb.TMWebExporter.Model.Calculation.WorkingDay
{
    /// <summary>
    /// Unknown covers days that cannot be placed in time.
    /// </summary>
    public enum WorkingDayChronologicalStateType
    {
        PastWorkingDay = 1,
        CurrentWorkingDay = 2,
        ProspectiveWorkingDay = 3,
        Unknown = 4,
        Home = 5,
        Relevant = 6
    }
}
