using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day
{
    /// <summary>
    /// A break of the given duration to be taken between two times of day; times and duration
    /// are stored as ticks.
    /// </summary>
    [Table("FlexibleBreak")]
    public class FlexibleBreakDefinition
    {
        [Key]
        public long Id { get; set; }

        public long Start { get; set; }

        public long End { get; set; }

        public long Duration { get; set; }

        /// <summary>
        /// Whether the break is deducted even when it was not taken.
        /// </summary>
        public bool IsForced { get; set; }

        public static FlexibleBreakDefinition Parse(FlexibleBreakDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            return new FlexibleBreakDefinition
            {
                Start = dto.Start.Ticks,
                End = dto.End.Ticks,
                Duration = dto.DefinedDuration.Ticks,
                IsForced = dto.IsForced
            };
        }

        public FlexibleBreakDefinitionDto ToDto()
        {
            return new FlexibleBreakDefinitionDto
            {
                Start = Start.ToTime(),
                End = End.ToTime(),
                DefinedDuration = Duration.ToTimeSpan(),
                IsForced = IsForced
            };
        }
    }
}
