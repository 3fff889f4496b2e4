/*
 * Stores a fixed break's start and end as tick counts in the FixedBreak table. Parse reads them
 * from a FixedBreakDefinitionDto, and ToDto turns them back into times of day with ToTime.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day
{
    /// <summary>
    /// A break between two times of day (ticks) that is always taken.
    /// </summary>
    [Table("FixedBreak")]
    public class FixedBreakDefinition
    {
        [Key]
        public long Id { get; set; }

        public long Start { get; set; }

        public long End { get; set; }

        public static FixedBreakDefinition Parse(FixedBreakDefinitionDto dto)
        {
            // The dto goes to CheckUtils.EnsureNotNull before its Start and End are read.
            CheckUtils.EnsureNotNull(dto);

            // Id is left at zero here; only the two times are copied.
            return new FixedBreakDefinition
            {
                Start = dto.Start.Ticks,
                End = dto.End.Ticks
            };
        }

        public FixedBreakDefinitionDto ToDto()
        {
            return new FixedBreakDefinitionDto
            {
                Start = Start.ToTime(),
                End = End.ToTime()
            };
        }
    }
}
