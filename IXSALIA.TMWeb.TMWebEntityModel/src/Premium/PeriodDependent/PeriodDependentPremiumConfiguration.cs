/*
 * Holds one daily period with its percentage and weekdays and converts it to and from the dto.
 * Unlike the overtime and total-time bands, both bounds are required, so the tick columns are not
 * nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium.PeriodDependent
{
    /// <summary>
    /// The percentage paid for the working time between From and To of the day (up to 24 hours)
    /// on the assigned weekdays. The bounds are stored as ticks.
    /// </summary>
    public class PeriodDependentPremiumConfiguration
    {
        public PeriodDependentPremiumConfiguration()
        {
        }

        public PeriodDependentPremiumConfiguration(PeriodDependentPremiumConfigurationDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            From = dto.From;
            To = dto.To;
            PercentalPremium = dto.PercentalPremium;
            // Built from the dto's assignment, which may be null; in that case no weekday is
            // assigned.
            WeekdaysAssignment = new PremiumWeekdaysAssignment(dto.WeekdaysAssignment);
        }

        [Key]
        public long Id { get; set; }

        public long PeriodDependentPremiumId { get; set; }

        [ForeignKey(nameof(PeriodDependentPremiumId))]
        public virtual PeriodDependentPremium PeriodDependentPremium { get; set; }

        /// <summary>
        /// Defaults to 0 ticks, so a configuration made with new spans from 00:00 to 00:00 until
        /// set.
        /// </summary>
        [Column("From")]
        public long FromAsTicks { get; set; }

        [NotMapped]
        public TimeSpan From
        {
            // For example, 08:00 to 12:00 is stored as 288,000,000,000 and 432,000,000,000 ticks;
            // the day's end at 24 hours is 864,000,000,000.
            get => FromAsTicks.ToTimeSpan();
            set => FromAsTicks = value.Ticks;
        }

        [Column("To")]
        public long ToAsTicks { get; set; }

        [NotMapped]
        public TimeSpan To
        {
            get => ToAsTicks.ToTimeSpan();
            set => ToAsTicks = value.Ticks;
        }

        public double PercentalPremium { get; set; }

        public PremiumWeekdaysAssignment WeekdaysAssignment { get; set; } = new PremiumWeekdaysAssignment();

        public PeriodDependentPremiumConfigurationDto ToDto()
        {
            // The dto carries no Id or owner key. A null assignment set later maps to null.
            return new PeriodDependentPremiumConfigurationDto
            {
                From = From,
                To = To,
                PercentalPremium = PercentalPremium,
                WeekdaysAssignment = WeekdaysAssignment?.ToDto()
            };
        }
    }
}
