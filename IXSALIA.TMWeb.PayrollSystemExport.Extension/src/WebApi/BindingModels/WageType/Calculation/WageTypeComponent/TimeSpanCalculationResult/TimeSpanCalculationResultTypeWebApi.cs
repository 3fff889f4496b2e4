namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult
{
    /// <summary>
    ///     The time span calculation result component's time span types in WebApi.
    /// </summary>
    public enum TimeSpanCalculationResultTypeWebApi
    {
        /// <summary>
        /// The total time.
        /// </summary>
        TotalTime = 1,

        /// <summary>
        /// The absence time.
        /// </summary>
        AbsenceTime = 2,

        /// <summary>
        /// The total time with absence time.
        /// </summary>
        TotalTimeWithAbsenceTime = 3,

        /// <summary>
        /// The allocated time.
        /// </summary>
        AllocatedTime = 4,

        /// <summary>
        /// The carry over working time.
        /// </summary>
        CarryOverWorkingTime = 5,

        /// <summary>
        /// The official absence time.
        /// </summary>
        OfficialAbsenceTime = 6,

        /// <summary>
        /// The booked working times.
        /// </summary>
        BookedWorkingTimes = 7,

        /// <summary>
        /// The booked working day.
        /// </summary>
        BookedWorkingDay = 8,

        /// <summary>
        /// The overtime.
        /// </summary>
        Overtime = 9,

        /// <summary>
        /// The overtime by considering absences.
        /// </summary>
        OvertimeByConsideringAbsence = 10,
        
        /// <summary>
        /// The booked breaks time.
        /// </summary>
        BookedBreaksTime = 1000,
        
        /// <summary>
        /// The credited working times on working day with holiday.
        /// </summary>
        CreditedWorkingTimesOnWorkingDayWithHoliday = 2000,
        
        /// <summary>
        /// The time account of first day.
        /// </summary>
        TimeAccountOfFirstDay = 3000,

        /// <summary>
        /// The time account of last day.
        /// </summary>
        TimeAccountOfLastDay = 3001,

        /// <summary>
        /// The variable time account correction.
        /// </summary>
        VariableTimeAccountCorrection = 4000,

        /// <summary>
        /// The fixed time account correction.
        /// </summary>
        FixedTimeAccountCorrection = 4001,

        /// <summary>
        /// The auto variable time account correction.
        /// </summary>
        AutoVariableTimeAccountCorrection = 4002,

        /// <summary>
        /// The auto fixed time account correction.
        /// </summary>
        AutoFixedTimeAccountCorrection = 4003,

        /// <summary>
        /// The holiday time account correction.
        /// </summary>
        HolidayTimeAccountCorrection = 4004,

        /// <summary>
        /// The time account correction (any type).
        /// </summary>
        TimeAccountCorrection = 4005,
        
        /// <summary>
        /// The auto included overtime time account correction.
        /// </summary>
        AutoIncludedOvertimeTimeAccountCorrection = 4006,

        /// <summary>
        /// The overall premium.
        /// </summary>
        OverallPremium = 5000,

        /// <summary>
        /// The overall premium base.
        /// </summary>
        OverallPremiumBase = 5001,

        /// <summary>
        /// The mandatory overtime.
        /// </summary>
        MandatoryOvertime = 6000
    }
}
