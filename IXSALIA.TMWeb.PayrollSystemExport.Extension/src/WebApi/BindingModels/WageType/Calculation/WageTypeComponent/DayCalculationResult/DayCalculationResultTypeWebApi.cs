namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Calculation.WageTypeComponent.DayCalculationResult
{
    /// <summary>
    ///     The day calculation result component's day calculation types.
    /// </summary>
    public enum DayCalculationResultTypeWebApi
    {
        /// <summary>
        /// The number of official absences.
        /// </summary>
        OfficialAbsenceDays = 1,

        /// <summary>
        /// The number of overtime days.
        /// </summary>
        OvertimeDays = 2,
        
        /// <summary>
        /// The number of working day holiday appraisals.
        /// </summary>
        WorkingDayHolidayAppraisals = 1000,
        
        /// <summary>
        /// Is a holiday.
        /// </summary>
        IsHoliday = 1001,
        
        /// <summary>
        /// The number of working days flipping holidays.
        /// </summary>
        WorkingDaysFlippingHolidays = 1002,
        
        /// <summary>
        /// Is a working day flipping a holiday.
        /// </summary>
        IsWorkingDayFlippingHoliday = 1003,

        /// <summary>
        /// The number of holidays with credited working times.
        /// </summary>
        HolidayWithCreditedWorkingTimes = 1004,

        /// <summary>
        /// The number of working days with mandatory overtime.
        /// </summary>
        WorkingDaysWithMandatoryOvertime = 2000,

        /// <summary>
        /// The number of allocated working days.
        /// </summary>
        AllocatedWorkingDays = 3000,

        /// <summary>
        /// The number of worked days.
        /// </summary>
        WorkedDays = 3001,

        /// <summary>
        /// The number of allocated working days without time bookings.
        /// </summary>
        AllocatedWorkingDaysWithoutTimeBooking = 3002
    }
}
