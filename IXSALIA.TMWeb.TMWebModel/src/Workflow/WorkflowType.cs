/*
 * Workflow kinds in numbered ranges: booking workflows at 1 and 2, leave and overtime compensation
 * absences at 100 and 101, and the rest from 1000.
 */
namespace IXSALIA.TMWeb.TMWebModel.Workflow
{
    /// <summary>
    /// Defines the different workflow types.
    /// </summary>
    public enum WorkflowType
    {
        SupplementTimeBookings = 1,
        DeleteTimeBookings = 2,
        CreateLeaveAbsence = 100,
        CreateOvertimeCompensationAbsence = 101,
        CreateCustomAbsenceWorkflow = 1000,
        Absence = 1001,
        VacationIncrease = 1002,
        VacationPending = 1003
    }
}
