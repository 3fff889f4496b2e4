using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5.PartialConvert
{
    /// <summary>
    /// Model for <see cref="CalveMex5WeeklyWorkSchedule"/> for partial convert
    /// </summary>
    public class PartiallyConvertableWeeklyWorkScheduleDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PartiallyConvertableWeeklyWorkScheduleDto"/> class.
        /// </summary>
        public PartiallyConvertableWeeklyWorkScheduleDto()
        {
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string? Name { get; set; }

        /// <summary>
        /// Gets or sets the external number.
        /// </summary>
        /// <value>
        /// The external number.
        /// </value>
        public long Number { get; set; }

        /// <summary>
        /// Gets or sets the reasons.
        /// </summary>
        /// <value>
        /// The reasons.
        /// </value>
        public IEnumerable<PartiallyConvertableWeeklyWorkScheduleType>? Reasons { get; set; }
    }
}
