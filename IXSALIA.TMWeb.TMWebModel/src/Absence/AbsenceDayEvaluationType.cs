/*
 * Day-counting modes 1 to 4; Full and Half have the same numbers as in
 * AbsenceDayEvaluationResultType.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    public enum AbsenceDayEvaluationType
    {
        Full = 1,
        Half = 2,
        AutoFullOrHalf = 3,
        AsCredited = 4,
    }
}
