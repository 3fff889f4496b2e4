/*
 * Computes yearly leave figures for one staff member. It covers a basic entitlement taken from a
 * definition, that entitlement adjusted for a partial year using start and leaving dates, and a
 * total that adds additional and inherited leave. It also sums leave days from absence evaluations
 * over a date frame and works out the residual leave.
 */
using Itenso.TimePeriod;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// The basic entitlement from a definition comes back as an int, while the partial-entitlement,
    /// total and residual methods take and return double?. Paid-off, expired and taken-over leave
    /// are plain doubles. The IDateFrame returned by both GetRelevantDays methods matches the
    /// relevantDays parameter of the summing method. Those two methods take an Eq3Year, whereas the
    /// partial-entitlement method takes the year as an int.
    /// </summary>
    public interface ILeaveCalculationCore
    {
        // ----------------------------------------------------------------------
        int CalculateBasicLeaveEntitlementOfStaffFromLeaveEntitlementDefinition(StaffForLeaveCalculationDto staff, LeaveEntitlementDefinitionDto leaveEntitlementDefinition, Eq3Year year);

        // ----------------------------------------------------------------------
        double? CalculateBasicLeaveEntitlementByConsideringPartialEntitlement(double? basicLeaveEntitlement, int year, Date? commencementOfWorkDate, Date? leavingDate, int amountOfFullMonthsForReceivingFullBasicLeaveEntitlement);

        // ----------------------------------------------------------------------
        double? CalculateTotalLeaveEntitlement(double? basicLeaveEntitlement, double additionalLeaveEntitlement, double inheritedLeaveEntitlement);

        // ----------------------------------------------------------------------
        double? CalculateSummedLeaveDaysFromEvaluationOfAbsencesOfSingleWorkingDays(IEnumerable<AbsenceEvaluationOfWorkingDayDto> absenceEvaluationsOfWorkingDays, IDateFrame relevantDays);

        // ----------------------------------------------------------------------
        IDateFrame GetRelevantDaysForTakenLeaveCalculation(Date currentDate, Eq3Year year);

        // ----------------------------------------------------------------------
        IDateFrame GetRelevantDaysForPlannedLeaveCalculation(Date currentDate, Eq3Year year);

        // ----------------------------------------------------------------------
        double? CalculateResidualLeave(double? leaveEntitlement, double? takenLeave, double? plannedLeave, double paidOffLeave, double expiredLeave, double takenOverLeave);
    }
}
