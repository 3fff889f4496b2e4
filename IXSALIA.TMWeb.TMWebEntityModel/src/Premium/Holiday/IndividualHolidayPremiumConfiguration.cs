/*
 * Maps one holiday's premium share between its dto and its table row. The dto constructor flattens
 * the optional time range into two nullable tick columns, and ToDto rebuilds the range through
 * ToPremiumTimeRangeDto. The constructor writes both bounds or neither. The conversion carries no
 * Id in either direction.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium.Holiday
{
    /// <summary>
    /// The premium of a holiday premium for one holiday, paid within its time range (the whole
    /// day when no range is set). Times are stored as ticks.
    /// </summary>
    public class IndividualHolidayPremiumConfiguration
    {
        public IndividualHolidayPremiumConfiguration()
        {
        }

        /// <summary>
        /// Only the holiday, the range and the percentage are taken from the dto; Id and
        /// HolidayPremiumId stay at their defaults.
        /// </summary>
        public IndividualHolidayPremiumConfiguration(IndividualHolidayPremiumConfigurationDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            HolidayDefinitionId = dto.HolidayDefinitionId;
            // A null TimeRange leaves both columns null, which is the whole-day case. Otherwise
            // both bounds are stored, e.g. 22:00 as 792,000,000,000 ticks.
            TimeRange_From = dto.TimeRange?.From.Ticks;
            TimeRange_To = dto.TimeRange?.To.Ticks;
            PercentalPremium = dto.PercentalPremium;
        }

        [Key]
        public long Id { get; set; }

        public long HolidayPremiumId { get; set; }

        [ForeignKey(nameof(HolidayPremiumId))]
        public virtual HolidayPremium HolidayPremium { get; set; }

        public long HolidayDefinitionId { get; set; }

        [ForeignKey(nameof(HolidayDefinitionId))]
        public virtual HolidayDefinition HolidayDefinition { get; set; }

        public long? TimeRange_From { get; set; }

        public long? TimeRange_To { get; set; }

        public double PercentalPremium { get; set; }

        public bool IsReducingAllocatedTimeForHalfHolidays { get; set; }

        public IndividualHolidayPremiumConfigurationDto ToDto()
        {
            return new IndividualHolidayPremiumConfigurationDto
            {
                HolidayDefinitionId = HolidayDefinitionId,
                TimeRange = ToPremiumTimeRangeDto(TimeRange_From, TimeRange_To),
                PercentalPremium = PercentalPremium
            };
        }

        /// <summary>
        /// A range with a missing bound is no range.
        /// </summary>
        internal static PremiumTimeRangeDto ToPremiumTimeRangeDto(long? fromAsTicks, long? toAsTicks)
        {
            // A null bound on either side yields null rather than an open-ended range. For
            // example, a range from 22:00 with To null comes back as no range, that is, the whole
            // day.
            if (!fromAsTicks.HasValue || !toAsTicks.HasValue)
            {
                return null;
            }

            return new PremiumTimeRangeDto
            {
                From = fromAsTicks.Value.ToTimeSpan(),
                To = toAsTicks.Value.ToTimeSpan()
            };
        }
    }
}
