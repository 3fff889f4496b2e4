/*
 * Computes a staff member's age and years of seniority as whole integers from Date values.
 */
using Itenso.TimePeriod;

using IXSALIA.TMWeb.TMWebModel.Leave;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// Seniority is counted for an int year using a StaffSeniorityDueDateType, and age is counted
    /// at a given date.
    /// </summary>
    public interface IStaffCalculationCore
    {
        // ----------------------------------------------------------------------
        int CalculateYearsOfSeniority(Date commencementOfWorkDate, int year, StaffSeniorityDueDateType seniorityDueDateType);

        // ----------------------------------------------------------------------
        int CalculateAgeFromBirthDate(Date birthDate, Date date);
    }
}
