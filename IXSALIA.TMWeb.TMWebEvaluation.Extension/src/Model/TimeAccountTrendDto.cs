#region Using statements
// Namespaces

using System;
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Premium;

#endregion

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model
{
    /// <summary>
    /// Data transfer object for time account trend for a staff
    /// </summary>
    public class TimeAccountTrendDto
    {
        /// <summary>
        /// For parameter-less init
        /// </summary>
        public TimeAccountTrendDto()
        { }

        /// <summary>
        /// The staff this account trend relates to
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// The summarized data evaluation for each month of the time period
        /// </summary>
        public IEnumerable<TimeAccountTrendForMonthDto> Months { get; set; }

        /// <summary>
        /// The summarized data evaluation for the whole time period
        /// </summary>
        public TimeAccountTrendDataDto Sum { get; set; }
    }

    /// <summary>
    /// Monthly time account trend data of one staff
    /// </summary>
    public class TimeAccountTrendForMonthDto : TimeAccountTrendDataDto
    {
        /// <summary>
        /// For parameter-less init
        /// </summary>
        public TimeAccountTrendForMonthDto()
        { }

        /// <summary>
        /// The calculation month the values of this object relate to.
        /// </summary>
        public MonthDefinitionDto MonthDefinition { get; set; }

        /// <summary>
        /// The time account balance before the month
        /// </summary>
        public TimeSpan BalanceBeforeMonth { get; set; }

        /// <summary>
        /// The time account balance after the month
        /// </summary>
        public TimeSpan BalanceAfterMonth { get; set; }
    }

    /// <summary>
    /// Total time account trend data of one staff
    /// </summary>
    public class TimeAccountTrendDataDto
    {
        /// <summary>
        /// Shall the values of this object included in summary data (the monthly account trend data is valid, when all working days within the month are set to valid within the range of AccountStatusStart to AccountStatusEnd)
        /// </summary>
        public bool IsValid { get; set; } = true;


        /// <summary>
        /// These values cover the period of the object: one month in TimeAccountTrendForMonthDto,
        /// and the whole period in TimeAccountTrendDto.Sum. IsValid starts as true, so a fresh
        /// object counts as valid.
        /// </summary>
        public TimeSpan TotalTime { get; set; }

        public TimeSpan TotalAbsenceTime { get; set; }

        public TimeSpan TotalTimeWithAbsenceTime { get; set; }

        public TimeSpan TotalAllocatedTime { get; set; }


        public TimeSpan CarryOverWorkingTime { get; set; }

        public TimeSpan TotalVariableTimeAccountCorrection { get; set; }

        public TimeSpan TotalFixedTimeAccountCorrection { get; set; }

        public TimeSpan HolidayTimeAccountCorrection { get; set; }

        public TimeSpan PremiumTimeAccountCorrection { get; set; }

        // the sum of all auto variable time account corrections of the evaluations within this time span
        public TimeSpan TotalAutoVariableTimeAccountCorrection { get; set; }

        public TimeSpan TotalAutoFixedTimeAccountCorrection { get; set; }

        public TimeSpan TotalAutoIncludedOvertimeTimeAccountCorrection { get; set; }



        /// <summary>
        /// Unlike IsValid, these lists have no initializer and stay null until assigned.
        /// </summary>
        public IEnumerable<VariableTimeAccountCorrectionDto> VariableTimeAccountCorrections { get; set; }

        public IEnumerable<FixedTimeAccountCorrectionDto> FixedTimeAccountCorrections { get; set; }

        public IEnumerable<HolidayTimeAccountCorrectionDto> HolidayTimeAccountCorrections { get; set; }

        public IEnumerable<PremiumTimeAccountCorrectionDto> PremiumTimeAccountCorrections { get; set; }

        public IEnumerable<AutoVariableTimeAccountCorrectionDto> AutoVariableTimeAccountCorrections { get; set; }

        public IEnumerable<AutoFixedTimeAccountCorrectionDto> AutoFixedTimeAccountCorrections { get; set; }

        /// <summary>
        /// Here the list is named AutoIncludedOvertimeTimeAccountCorrections;
        /// CreditedTimeOverviewDto uses IncludedOvertimeTimeAccountCorrections for the same element
        /// type.
        /// </summary>
        public IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto> AutoIncludedOvertimeTimeAccountCorrections { get; set; }

        /// <summary>
        /// The total of all evaluated working days PremiumEvaluation.OverallPremium
        /// </summary>
        public TimeSpan TotalPremium { get; set; }

        /// <summary>
        /// The total of all evaluated working days PremiumEvaluation.OverallConsideredPremium
        /// </summary>
        public TimeSpan TotalConsideredPremium { get; set; }
    }
}
