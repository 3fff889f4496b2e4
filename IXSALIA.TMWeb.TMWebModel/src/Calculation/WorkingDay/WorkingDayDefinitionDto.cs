/*
 * Describes one staff member's working day as resolved from the contract, weekly or shift
 * schedules, premium regulation and holidays. The constructor fixes the staff id and date; every
 * other member is settable, and Validity drives most of the derived flags and whether a validity
 * time period exists. Computed members are re-evaluated on each read: RelevantWorkSchedule picks
 * between the two schedule sources, and the time frame properties build new TimeFrame objects from
 * the adjusted or configured day bounds.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel.Break;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.DailyWorkSchedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public class WorkingDayDefinitionDto
    {

        public WorkingDayDefinitionDto(long staffId, Date date)
        {
            this.StaffId = staffId;
            this.Date = date;
        }

        public long StaffId { get; }

        public Date Date { get; }

        public WorkingDayValidityType Validity { get; set; }

        public ContractDto Contract { get; set; }

        public DailyWorkScheduleOfWeeklyWorkScheduleDto WorkScheduleViaWeeklyWorkSchedule { get; set; }

        public WeeklyWorkScheduleDto WeeklyWorkSchedule { get; set; }

        public CalculationShiftScheduleDto ShiftSchedule { get; set; }

        public CalculationShiftGroupDto ShiftGroup { get; set; }

        public CalculationShiftSequenceDefinitionDto ShiftSequenceDefinition { get; set; }

        public CalculationDailyShiftScheduleDto DailyShiftSchedule { get; set; }

        public DailyWorkScheduleOfShiftScheduleDto WorkScheduleViaShiftSchedule { get; set; }

        public PremiumRegulationDto PremiumRegulation { get; set; }

        /// <summary>
        /// The weekly-schedule source wins when both are set. The result is null when neither is
        /// set, which makes IsWorkScheduleAvailableForWorkingDay false.
        /// </summary>
        public DailyWorkScheduleDto RelevantWorkSchedule
        {
            get
            {
                if (this.WorkScheduleViaWeeklyWorkSchedule != null)
                {
                    return this.WorkScheduleViaWeeklyWorkSchedule;
                }

                if (this.WorkScheduleViaShiftSchedule != null)
                {
                    return this.WorkScheduleViaShiftSchedule;
                }

                return null;
            }
        }

        /// <summary>
        /// The adjusted bounds feed ValidityTimePeriod, while the configured bounds below feed
        /// ConfiguredValidityTimePeriod.
        /// </summary>
        public DateTime AdjustedStartOfWorkingDay { get; set; }

        public DateTime AdjustedEndOfWorkingDay { get; set; }

        public DateTime ConfiguredStartOfWorkingDay { get; set; }

        public DateTime ConfiguredEndOfWorkingDay { get; set; }

        /// <summary>
        /// Built whatever the Validity value, unlike ValidityTimePeriod, so it is never null.
        /// </summary>
        public ITimeFrame ConfiguredValidityTimePeriod
        {
            get { return new TimeFrame(this.ConfiguredStartOfWorkingDay, this.ConfiguredEndOfWorkingDay, IntervalEdge.Open); }
        }

        public IEnumerable<HolidayOfStaffDto> Holidays { get; set; }

        public WorkingDayChronologicalStateType ChronologicalState { get; set; }

        public bool IsDateOfFirstContractAssignment { get; set; }

        public bool IsValid => (this.Validity == WorkingDayValidityType.Valid);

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
        /// Only Valid gives true. ContractIsNotAvailable gives false here, although
        /// IsValidOrUnassignedContract accepts it.
        /// </summary>
        public bool IsValidityTimePeriodAvailable
        {
            get
            {
                switch (this.Validity)
                {
                    case WorkingDayValidityType.Valid:
                        return true;

                    case WorkingDayValidityType.ContractIsNotAvailable:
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
        /// Uses the same mapping as IsValidityTimePeriodAvailable. It reads Validity, not the
        /// schedule references, so it can disagree with IsWorkScheduleAvailableForWorkingDay, for
        /// example when a schedule is assigned but Validity is NoShiftWorker.
        /// </summary>
        public bool IsWorkScheduleAvailable
        {
            get
            {
                switch (this.Validity)
                {
                    case WorkingDayValidityType.Valid:
                        return true;

                    case WorkingDayValidityType.ContractIsNotAvailable:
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
        /// Null unless Validity is Valid; otherwise builds a new frame from the adjusted start and
        /// end on each read.
        /// </summary>
        public ITimeFrame ValidityTimePeriod
        {
            get
            {
                if (!this.IsValidityTimePeriodAvailable)
                {
                    return null;
                }

                return new TimeFrame(this.AdjustedStartOfWorkingDay, this.AdjustedEndOfWorkingDay, IntervalEdge.Open);
            }
        }

        /// <summary>
        /// Looks only at Contract and does not depend on Validity.
        /// </summary>
        public bool IsContractAssignedToStaffForWorkingDay
        {
            get { return this.Contract != null; }
        }

        public bool IsWorkScheduleAvailableForWorkingDay
        {
            get { return this.RelevantWorkSchedule != null; }
        }

        public bool IsPastWorkingDay
        {
            get { return this.ChronologicalState == WorkingDayChronologicalStateType.PastWorkingDay; }
        }

        public override string ToString()
        {
            return string.Format("working day definition (staff id: {0}, working day: {1})", this.StaffId, this.Date);
        }
    }
}
