using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5.PartialConvert
{
    /// <summary>
    /// Daily Model for Partial convert of <see cref="CalveMex5DailyWorkSchedule"/>
    /// </summary>
    public class PartiallyConvertableDailyWorkScheduleDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PartiallyConvertableDailyWorkScheduleDto"/> class.
        /// </summary>
        public PartiallyConvertableDailyWorkScheduleDto()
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
        public long ExternalNumber { get; set; }

        /// <summary>
        /// Gets or sets the reasons.
        /// </summary>
        /// <value>
        /// The reasons.
        /// </value>
        public IEnumerable<PartiallyConvertableDailyWorkScheduleType>? Reasons { get; set; }
    }
}
