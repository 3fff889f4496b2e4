using IXSALIA.Plus7.Model.Dto.Date;

namespace IXSALIA.Plus7.Model.Dto.StaffInfo.TimeAccount
{
    /// <summary>
    /// Represents a staff time account.
    /// </summary>
    public class TimeAccountInformationSyncDto
    {
        /// <summary>
        /// The valid time frame. Will be 0 if <see cref="AreAnyTimeBalancesAvailable"/> is false;
        /// </summary>
        /// 
        public DateFrameForSyncDto WorkingDays { get; set; }

        /// <summary>
        /// Whether any time balances could be loaded.
        /// </summary>

        public bool AreAnyTimeBalancesAvailable { get; set; }

        /// <summary>
        /// Total hours before the start of <see cref="WorkingDays"/>.
        /// </summary>
        public long? PreBalance { get; set; }
        /// <summary>
        /// Total hours in the time frame <see cref="WorkingDays"/>.
        /// </summary>
        public long? Balance { get; set; }

        /// <summary>
        /// The sum of all credited working times of the <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedCreditedWorkedHours { get; set; }

        /// <summary>
        /// The sum of all allocated times of the <see cref="WorkingDays"/>, evaluated in case no time account was alloted.
        /// </summary>
        public long SummedAllocatedHours { get; set; }

        /// <summary>
        /// The sum of all evaluated absence times of the <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedEvaluatedAbsenceHours { get; set; }

        /// <summary>
        /// The sum of the premium of all working days <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedPremium { get; set; }

        /// <summary>
        /// The sum of the considered premium of all working days <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedConsideredPremium { get; set; }

        /// <summary>
        /// The sum of the variable time account correction of all working days <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedVariableTimeAccountCorrection { get; set; }

        /// <summary>
        /// The sum of the fixed time account correction of all working days <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedFixedTimeAccountCorrection { get; set; }

        /// <summary>
        /// The sum of the holiday time account correction of all working days <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedHolidayTimeAccountCorrection { get; set; }

        /// <summary>
        /// The sum of the premium time account correction of all working days <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedPremiumTimeAccountCorrection { get; set; }

        /// <summary>
        /// The sum of the automatic variable time account correction of all working days <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedAutoVariableTimeAccountCorrection { get; set; }

        /// <summary>
        /// The sum of the automatic fixed time account correction of all working days <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedAutoFixedTimeAccountCorrection { get; set; }

        /// <summary>
        /// The sum of the automatic included overtime time account correction of all working days <see cref="WorkingDays"/>.
        /// </summary>
        public long SummedAutoIncludedOvertimeTimeAccountCorrection { get; set; }

        /// <summary>
        /// The total time with absence time.
        /// </summary>
        public long TotalTimeWithAbsenceTime { get; set; }

        /// <summary>
        /// The initial carry over working time of the first working day, relative to all valid working days.
        /// </summary>
        public long CarryOverWorkingTime { get; set; }
    }
}
