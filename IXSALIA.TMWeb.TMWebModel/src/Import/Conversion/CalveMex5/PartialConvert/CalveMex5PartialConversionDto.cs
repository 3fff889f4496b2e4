using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5.PartialConvert
{
    /// <summary>
    /// Model for manual convert of <see cref="CalveMex5WeeklyWorkSchedule"/> and <see cref="CalveMex5DailyWorkSchedule"/>
    /// </summary>
    public class CalveMex5PartialConversionDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalveMex5PartialConversionDto"/> class.
        /// </summary>
        public CalveMex5PartialConversionDto()
        {
        }

        /// <summary>
        /// Gets or sets the weekly work schedules.
        /// </summary>
        /// <value>
        /// The weekly work schedules.
        /// </value>
        public IEnumerable<PartiallyConvertableWeeklyWorkScheduleDto> WeeklyWorkSchedules { get; set; } = Enumerable.Empty<PartiallyConvertableWeeklyWorkScheduleDto>();

        /// <summary>
        /// Gets or sets the daily work schedules.
        /// </summary>
        /// <value>
        /// The daily work schedules.
        /// </value>
        public IEnumerable<PartiallyConvertableDailyWorkScheduleDto> DailyWorkSchedules { get; set; } = Enumerable.Empty<PartiallyConvertableDailyWorkScheduleDto>();

        /// <summary>
        /// Determines if any partial convertible WorkSchedule are available.
        /// </summary>
        /// <returns>
        ///  <c>true</c> if some weekly or daily workSchedules are available. <c>false</c> if no dailyWork- or weklyWorkSchedules available.
        /// </returns>
        public bool IsAnythingPartiallyConvertibleAvailable()
            => WeeklyWorkSchedules?.Any() == true || DailyWorkSchedules?.Any() == true;
    }
}
