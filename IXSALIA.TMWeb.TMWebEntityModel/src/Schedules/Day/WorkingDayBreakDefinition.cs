using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day
{
    /// <summary>
    /// A break of the given duration once the time of the working day reaches the worked hours;
    /// both are stored as ticks.
    /// </summary>
    [Table("WorkingDayBreak")]
    public class WorkingDayBreakDefinition
    {
        public WorkingDayBreakDefinition()
        {
        }

        public WorkingDayBreakDefinition(WorkingDayBreakDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            WorkedHours = dto.WorkedHours.Ticks;
            Duration = dto.Duration.Ticks;
            IsForced = dto.IsForced;
        }

        [Key]
        public long Id { get; set; }

        public long WorkedHours { get; set; }

        public long Duration { get; set; }

        public bool IsForced { get; set; }

        public WorkingDayBreakDefinitionDto ToDto()
        {
            return new WorkingDayBreakDefinitionDto
            {
                WorkedHours = WorkedHours.ToTimeSpan(),
                Duration = Duration.ToTimeSpan(),
                IsForced = IsForced
            };
        }
    }
}
