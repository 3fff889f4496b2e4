using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day
{
    /// <summary>
    /// Start and end of a working time period as times of day in ticks; no period when either is
    /// null.
    /// </summary>
    [ComplexType]
    public class WorkingTimePeriodDefinition
    {
        public WorkingTimePeriodDefinition()
        {
        }

        public WorkingTimePeriodDefinition(WorkingTimePeriodDefinitionDto dto)
        {
            Start = dto?.Start.Ticks;
            End = dto?.End.Ticks;
        }

        public long? Start { get; set; }

        public long? End { get; set; }

        public WorkingTimePeriodDefinitionDto ToDto()
        {
            if (!Start.HasValue || !End.HasValue)
            {
                return null;
            }

            return new WorkingTimePeriodDefinitionDto(Start.Value.ToTime(), End.Value.ToTime());
        }
    }
}
