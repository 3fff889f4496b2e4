/*
 * GroupAbsence is 3 here, so casting AbsenceType.GroupAbsence (2) to this type gives no named
 * member.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing
{
    public enum AbsenceCalculationBaseSourceType
    {
        StaffAbsence = 1,
        GroupAbsence = 3
    }
}
