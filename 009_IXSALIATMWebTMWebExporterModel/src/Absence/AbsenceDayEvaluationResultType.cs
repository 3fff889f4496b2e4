namespace IXSALIA.TMWeb.TMWebExporter.Model.Absence
{
    /// <summary>
    /// Values start at 1, so the default 0 is not a defined member.
    /// </summary>
    public enum AbsenceDayEvaluationResultType
    {
        Full = 1,
        Half = 2,
        NotYetAppraised = 3,
        PaidAbsence = 4
    }
}
