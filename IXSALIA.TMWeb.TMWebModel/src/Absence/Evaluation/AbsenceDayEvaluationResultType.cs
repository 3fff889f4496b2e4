/*
 * Outcomes 1 to 4 of evaluating an absence day; Full and Half have the same numbers as in
 * AbsenceDayEvaluationType.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation
{
    public enum AbsenceDayEvaluationResultType
    {
        Full = 1,
        Half = 2,
        PartialAbsenceOrWork = 3,
        Inactive = 4,
    }
}
