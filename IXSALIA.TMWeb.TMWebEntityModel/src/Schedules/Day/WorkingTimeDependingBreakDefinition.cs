/*
 * Stores a break rule as a worked-hours threshold and a duration, both in ticks, plus a forced
 * flag, in the TimeDependentBreak table. Parse builds it from the DTO's TimeSpan values, and ToDto
 * converts back with ToTimeSpan.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day
{
    /// <summary>
    /// A break of the given duration once the working time reaches the worked hours; both are
    /// stored as ticks.
    /// </summary>
    [Table("TimeDependentBreak")]
    public class WorkingTimeDependingBreakDefinition
    {
        [Key]
        public long Id { get; set; }

        public long WorkedHours { get; set; }

        public long Duration { get; set; }

        public bool IsForced { get; set; }

        public static WorkingTimeDependingBreakDefinition Parse(WorkingTimeDependingBreakDefinitionDto dto)
        {
            // The dto goes to CheckUtils.EnsureNotNull before any property is read.
            CheckUtils.EnsureNotNull(dto);

            // Example: 6 worked hours are stored as 216,000,000,000 ticks and a 30-minute break as
            // 18,000,000,000; Id stays zero here.
            return new WorkingTimeDependingBreakDefinition
            {
                WorkedHours = dto.WorkedHours.Ticks,
                Duration = dto.Duration.Ticks,
                IsForced = dto.IsForced
            };
        }

        public WorkingTimeDependingBreakDefinitionDto ToDto()
        {
            return new WorkingTimeDependingBreakDefinitionDto
            {
                WorkedHours = WorkedHours.ToTimeSpan(),
                Duration = Duration.ToTimeSpan(),
                IsForced = IsForced
            };
        }
    }
}
