/*
 * Calculates a day's time balance: first a nullable balance change from times, absence,
 * correction, chronological state and validity, then a nullable running balance.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation
{
    /// <summary>
    /// The TimeSpan? that CalculateBalance returns fits the next day's balanceOfPreviousDay, and
    /// leaving out isConsideringTimeAccountCorrection passes true.
    /// </summary>
    public interface ITimeBalanceCalculationCore
    {
        // ----------------------------------------------------------------------
        TimeSpan? CalculateBalanceChange(TimeSpan totalTime, TimeSpan allocatedTime, TimeSpan evaluatedAbsenceHours, TimeSpan timeAccountCorrection, WorkingDayChronologicalStateType chronologicalState, WorkingDayValidityType reasonOfInvalidity, bool isConsideringTimeAccountCorrection = true);

        // ----------------------------------------------------------------------
        TimeSpan? CalculateBalance(TimeSpan? balanceOfPreviousDay, TimeSpan? balanceChange, WorkingDayChronologicalStateType chronologicalState, WorkingDayValidityType reasonOfInvalidity, bool isDateOfFirstContractAssignment);
    }
}
