/*
 * Pairs a fixed WorkingDayDefinitionDto with the results computed for that staff member's day. The
 * constructor takes the definition, passes it to CheckUtils.EnsureNotNull, and stores it in a
 * get-only property, so it cannot be replaced afterwards. StaffId, Date, ChronologicalState and
 * Validity are read from the definition on every access, so later changes to the definition's
 * settable fields show up here. The constructor leaves the evaluation result, the balances and
 * ValidityDetails unset; they are assigned separately.
 */
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Break;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday.Premium;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.Calculation.Explanation;
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval.Enumeration;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public class EvaluatedWorkingDayDto
    {
        public WorkingDayDefinitionDto WorkingDayDefinition { get; }

        public EvaluatedWorkingDayDto(WorkingDayDefinitionDto workingDayDefinition)
        {
            CheckUtils.EnsureNotNull(workingDayDefinition);
            this.WorkingDayDefinition = workingDayDefinition;
        }

        /// <summary>
        /// These four members read through to the definition rather than copying it; this class
        /// stores no staff id, date, state or validity of its own.
        /// </summary>
        public long StaffId => this.WorkingDayDefinition.StaffId;

        public Date Date => this.WorkingDayDefinition.Date;

        public WorkingDayChronologicalStateType ChronologicalState => this.WorkingDayDefinition.ChronologicalState;

        public WorkingDayValidityType Validity => this.WorkingDayDefinition.Validity;

        /// <summary>
        /// Nothing here derives these details from Validity or checks them against it.
        /// </summary>
        public IEnumerable<ValidityDetailType> ValidityDetails { get; set; }

        public bool IsValid => (this.Validity == WorkingDayValidityType.Valid);

        /// <summary>
        /// Uses the same mapping as WorkingDayDefinitionDto.IsValidOrUnassignedContract. Valid and
        /// ContractIsNotAvailable give true; the other listed values and any unlisted value give
        /// false. Keep both in step when a validity type is added.
        /// </summary>
        public bool IsValidOrUnassignedContract
        {
            get
            {
                switch (this.Validity)
                {
                    case WorkingDayValidityType.Valid:
                    case WorkingDayValidityType.ContractIsNotAvailable:
                        return true;

                    case WorkingDayValidityType.WorkScheduleForContractIsNotAvailable:
                    case WorkingDayValidityType.NoAssignedShiftGroupForShiftSchedule:
                    case WorkingDayValidityType.InvalidAssignedShiftGroupForShiftSchedule:
                    case WorkingDayValidityType.NoShiftWorker:
                        return false;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Null until assigned, because the constructor does not create a result object.
        /// </summary>
        public EvaluatedWorkingDayResultDto Evaluation { get; set; }
        /// <summary>
        /// Nullable, so an unset balance stays distinguishable from a zero one.
        /// </summary>
        public TimeSpan? Balance { get; set; }
        public TimeSpan? BalanceChange { get; set; }
        public TimeSpan? BalanceChangeWithoutTimeAccountCorrection { get; set; }

        public override string ToString()
        {
            return string.Format("evaluated working day (staff id: {0}, working day: {1})", this.StaffId, this.Date);
        }

    }
}
