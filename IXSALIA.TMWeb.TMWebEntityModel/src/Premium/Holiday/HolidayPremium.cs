using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Premium.Holiday;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium.Holiday
{
    /// <summary>
    /// A premium on work on holidays within a premium regulation. Holidays may get individual
    /// configurations, which are deleted with the premium. Times are stored as ticks.
    /// </summary>
    [Table("HolidayPremium")]
    public class HolidayPremium : PremiumBase
    {
        public bool IsEvaluationBasedOnWorkingDays { get; set; }

        public bool IsReducingAllocatedTimeForHalfHolidays { get; set; }

        public double FullHolidayPercentalPremium { get; set; }

        public double HalfHolidayPercentalPremium { get; set; }

        /// <summary>
        /// The part of a half holiday the premium is paid for; no range when both are null.
        /// </summary>
        public long? DefaultTimeRangeForHalfHolidays_From { get; set; }

        public long? DefaultTimeRangeForHalfHolidays_To { get; set; }

        public virtual IList<IndividualHolidayPremiumConfiguration> IndividualHolidayPremiumConfigurations { get; set; } = new List<IndividualHolidayPremiumConfiguration>();

        /// <summary>
        /// Takes over the values and replaces the individual configurations; Id, definition and
        /// regulation stay.
        /// </summary>
        public void ImportDto(HolidayPremiumDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            IsConsideredInTimeAccount = dto.IsConsideredInTimeAccount;
            IsEvaluationBasedOnWorkingDays = dto.IsEvaluationBasedOnWorkingDays;
            IsReducingAllocatedTimeForHalfHolidays = dto.IsReducingAllocatedTimeForHalfHolidays;
            FullHolidayPercentalPremium = dto.FullHolidayPercentalPremium;
            HalfHolidayPercentalPremium = dto.HalfHolidayPercentalPremium;
            DefaultTimeRangeForHalfHolidays_From = dto.DefaultTimeRangeForHalfHolidays?.From.Ticks;
            DefaultTimeRangeForHalfHolidays_To = dto.DefaultTimeRangeForHalfHolidays?.To.Ticks;
            IndividualHolidayPremiumConfigurations = (dto.IndividualHolidayPremiumConfigurations ?? Enumerable.Empty<IndividualHolidayPremiumConfigurationDto>())
                .Select(configuration => new IndividualHolidayPremiumConfiguration(configuration))
                .ToList();
        }

        public HolidayPremiumDto ToDto()
        {
            return new HolidayPremiumDto
            {
                Id = Id,
                PremiumDefinitionId = DefinitionId,
                IsConsideredInTimeAccount = IsConsideredInTimeAccount,
                IsEvaluationBasedOnWorkingDays = IsEvaluationBasedOnWorkingDays,
                IsReducingAllocatedTimeForHalfHolidays = IsReducingAllocatedTimeForHalfHolidays,
                FullHolidayPercentalPremium = FullHolidayPercentalPremium,
                HalfHolidayPercentalPremium = HalfHolidayPercentalPremium,
                DefaultTimeRangeForHalfHolidays = IndividualHolidayPremiumConfiguration.ToPremiumTimeRangeDto(DefaultTimeRangeForHalfHolidays_From, DefaultTimeRangeForHalfHolidays_To),
                IndividualHolidayPremiumConfigurations = (IndividualHolidayPremiumConfigurations ?? new List<IndividualHolidayPremiumConfiguration>())
                    .Select(configuration => configuration.ToDto())
                    .ToList()
            };
        }
    }
}
