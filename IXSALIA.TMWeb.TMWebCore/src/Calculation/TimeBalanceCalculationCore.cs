/*
 * Works out a working day's time balance in two steps. CalculateBalanceChange gives the day's
 * change from worked time, target time, absence hours and the time-account correction.
 * CalculateBalance adds that change to the previous day's balance. Days that are neither past nor
 * current, or whose validity state is excluded, give null. Because CalculateBalance returns null
 * when the previous balance is missing, one null day leaves every later balance null until a first
 * contract assignment restarts the balance at zero.
 */
using System;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;

namespace IXSALIA.TMWeb.TMWebCore.Calculation
{
    public class TimeBalanceCalculationCore : ITimeBalanceCalculationCore
    {
        #region CTORS

        public TimeBalanceCalculationCore()
        {
        }

        #endregion

        #region PUBLIC METHODS

        public TimeSpan? CalculateBalanceChange(TimeSpan totalTime,
            TimeSpan allocatedTime,
            TimeSpan evaluatedAbsenceHours,
            TimeSpan timeAccountCorrection,
            WorkingDayChronologicalStateType chronologicalState,
            WorkingDayValidityType workingDayValidity, 
            bool isConsideringTimeAccountCorrection = true)
        {
            // Only past and current days get a change. An unlisted validity value throws
            // NotSupportedException.
            if ((chronologicalState != WorkingDayChronologicalStateType.PastWorkingDay && chronologicalState != WorkingDayChronologicalStateType.CurrentWorkingDay)
                || !IsWorkingDayValidityAllowedForBalanceCalculation(workingDayValidity))
                return null;

            // E.g. 7:00 worked, 8:00 allocated and 1:00 of evaluated absence gives a change of
            // zero.
            TimeSpan balanceChange = totalTime - allocatedTime + evaluatedAbsenceHours;

            // Passing false gives the change without any time-account correction.
            if (isConsideringTimeAccountCorrection)
            {
                balanceChange += timeAccountCorrection;
            }

            return balanceChange;
        }

        public TimeSpan? CalculateBalance(TimeSpan? balanceOfPreviousDay, TimeSpan? balanceChange, 
                                          WorkingDayChronologicalStateType chronologicalState, 
                                          WorkingDayValidityType reasonOfInvalidity, 
                                          bool isDateOfFirstContractAssignment)
        {
            // An unlisted chronological state or validity value throws NotSupportedException
            // instead of returning null.
            if (!IsChronologicalStateAllowedForBalanceCalculation(chronologicalState)
                || !IsWorkingDayValidityAllowedForBalanceCalculation(reasonOfInvalidity))
                return null;

            TimeSpan balanceOfPreviousDayToUse;
            // The first day of a contract assignment starts from zero and ignores any earlier
            // balance.
            if (isDateOfFirstContractAssignment) // first assignment to that contract
            {
                balanceOfPreviousDayToUse = TimeSpan.Zero;
            }
            else if (balanceOfPreviousDay.HasValue)
            { 
                balanceOfPreviousDayToUse = balanceOfPreviousDay.Value;
            }
            else
                return null; 

            if (!balanceChange.HasValue)
                return balanceOfPreviousDayToUse; // no balance change in case of open holidays, etc.

            return balanceOfPreviousDayToUse + balanceChange;
        }

        #endregion

        #region PRIVATE

        /// <summary>
        /// Only Valid and ContractIsNotAvailable allow a balance; the four listed shift and
        /// schedule problems do not.
        /// </summary>
        private bool IsWorkingDayValidityAllowedForBalanceCalculation(WorkingDayValidityType workingDayValidity)
        {
            switch (workingDayValidity)
            {
                case WorkingDayValidityType.Valid: //TimeBalance needed in Decursus Report
                case WorkingDayValidityType.ContractIsNotAvailable: // TimeBalance needed in Decursus Report
                    return true;
                case WorkingDayValidityType.WorkScheduleForContractIsNotAvailable:
                case WorkingDayValidityType.NoAssignedShiftGroupForShiftSchedule:
                case WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule:
                case WorkingDayValidityType.NoShiftWorker:
                    return false;
                default:
                    throw new NotSupportedException($"not implemented for {workingDayValidity}");
            }
        }

        private bool IsChronologicalStateAllowedForBalanceCalculation(WorkingDayChronologicalStateType chronologicalState)
        {
            switch (chronologicalState)
            {
                case WorkingDayChronologicalStateType.PastWorkingDay:
                    return true; //TimeBalance needed in Decursus Report
                case WorkingDayChronologicalStateType.CurrentWorkingDay:
                    return true;
                case WorkingDayChronologicalStateType.ProspectiveWorkingDay:
                case WorkingDayChronologicalStateType.Unknown:
                    return false;
                default:
                    throw new NotSupportedException($"not implemented for {chronologicalState}");
            }
        }

        #endregion
    }
}
