/*
 * Holds one total-time band with its percentage and weekdays and converts it to and from the dto.
 * The nullable TimeSpan bounds are unmapped views over tick columns named From and To.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium.WorkingDayTotalTime
{
    /// <summary>
    /// The percentage paid for the total time between From and To (both open when null) on the
    /// assigned weekdays. The bounds are stored as ticks.
    /// </summary>
    public class WorkingDayTotalTimePremiumConfiguration
    {
        public WorkingDayTotalTimePremiumConfiguration()
        {
        }

        public WorkingDayTotalTimePremiumConfiguration(WorkingDayTotalTimePremiumConfigurationDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            From = dto.From;
            To = dto.To;
            PercentalPremium = dto.PercentalPremium;
            // The dto's weekday assignment may be null, which gives an assignment with no day set.
            WeekdaysAssignment = new PremiumWeekdaysAssignment(dto.WeekdaysAssignment);
        }

        [Key]
        public long Id { get; set; }

        public long WorkingDayTotalTimePremiumId { get; set; }

        [ForeignKey(nameof(WorkingDayTotalTimePremiumId))]
        public virtual WorkingDayTotalTimePremium WorkingDayTotalTimePremium { get; set; }

        /// <summary>
        /// Nullable: null leaves the band open at this end.
        /// </summary>
        [Column("From")]
        public long? FromAsTicks { get; set; }

        [NotMapped]
        public TimeSpan? From
        {
            // Null stays null in both directions; 10 hours is stored as 360,000,000,000 ticks.
            get => FromAsTicks?.ToTimeSpan();
            set => FromAsTicks = value?.Ticks;
        }

        [Column("To")]
        public long? ToAsTicks { get; set; }

        [NotMapped]
        public TimeSpan? To
        {
            get => ToAsTicks?.ToTimeSpan();
            set => ToAsTicks = value?.Ticks;
        }

        public double PercentalPremium { get; set; }

        /// <summary>
        /// Starts with all weekdays off and is never null unless set so; ToDto still allows null.
        /// </summary>
        public PremiumWeekdaysAssignment WeekdaysAssignment { get; set; } = new PremiumWeekdaysAssignment();

        public WorkingDayTotalTimePremiumConfigurationDto ToDto()
        {
            // No Id or owner key goes into the dto.
            return new WorkingDayTotalTimePremiumConfigurationDto
            {
                From = From,
                To = To,
                PercentalPremium = PercentalPremium,
                WeekdaysAssignment = WeekdaysAssignment?.ToDto()
            };
        }
    }
}
