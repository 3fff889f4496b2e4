/*
 * Staff absence is 1 and group absence is 2, while AbsenceCalculationBaseSourceType uses 3 for
 * group.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    public enum AbsenceType
    {
        StaffAbsence = 1,
        GroupAbsence = 2
    }
}
