namespace IXSALIA.TMWeb.TMWebExporter.Model.Absence
{
    /// <summary>
    /// Values start at 1, so the default 0 is not a defined member. NotYetAppraised and
    /// PaidAbsence, the names the staff-info PDF marks in upper and lower case, are the full-day
    /// and half-day absences, the only evaluations the conversion sets.
    /// </summary>
    public enum AbsenceDayEvaluationResultType
    {
        Full = 1,
        Half = 2,
        NotYetAppraised = Full,
        PaidAbsence = Half
    }
}
