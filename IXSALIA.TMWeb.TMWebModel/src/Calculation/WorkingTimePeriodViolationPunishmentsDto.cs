using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Calculation
{
    /// <summary>
    /// Punishments of the violations of one kind of working time period: reductions of the total
    /// time or roundings of the working times, depending on the approach.
    /// </summary>
    public class WorkingTimePeriodViolationPunishmentsDto
    {
        public WorkingTimePeriodViolationPunishmentsDto() { }

        /// <summary>
        /// Null as long as no approach applies.
        /// </summary>
        public ViolationPunishmentApproachType? ViolationPunishmentApproach { get; set; }

        public IEnumerable<WorkingTimesReductionDueToPeriodViolationDto> Reductions { get; set; } = Enumerable.Empty<WorkingTimesReductionDueToPeriodViolationDto>();

        public IEnumerable<WorkingTimesRoundingDueToPeriodViolationDto> Roundings { get; set; } = Enumerable.Empty<WorkingTimesRoundingDueToPeriodViolationDto>();
    }
}
