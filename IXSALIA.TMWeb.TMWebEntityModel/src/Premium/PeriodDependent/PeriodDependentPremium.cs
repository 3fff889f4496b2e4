/*
 * Keeps a period-dependent premium's flags, its minimum working time and its configurations, and
 * converts them to and from the dto. The minimum is stored in ticks behind the unmapped TimeSpan
 * property MinRequiredWorkingTimes. ImportDto overwrites all settings and replaces the
 * configuration list with new entities. ToDto adds the inherited Id and definition key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Premium.PeriodDependent;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium.PeriodDependent
{
    /// <summary>
    /// A premium on the working time within given periods of the day, within a premium regulation;
    /// its configurations are deleted with it.
    /// </summary>
    [Table("PeriodDependentPremium")]
    public class PeriodDependentPremium : PremiumBase
    {
        public bool AreHolidayPremiumsReducing { get; set; }

        public bool IsEvaluationBasedOnWorkingDays { get; set; }

        public bool IsUsingMinRequiredWorkingTimes { get; set; }

        /// <summary>
        /// The working time a day needs before the premium is paid, in ticks.
        /// </summary>
        [Column("MinRequiredWorkingTimes")]
        public long MinRequiredWorkingTimesAsTicks { get; set; }

        /// <summary>
        /// Unmapped view over MinRequiredWorkingTimesAsTicks; 7.5 hours reads and writes as
        /// 270,000,000,000 ticks.
        /// </summary>
        [NotMapped]
        public TimeSpan MinRequiredWorkingTimes
        {
            get => MinRequiredWorkingTimesAsTicks.ToTimeSpan();
            set => MinRequiredWorkingTimesAsTicks = value.Ticks;
        }

        /// <summary>
        /// Starts empty, so a premium made with new has no configurations rather than a null list.
        /// </summary>
        public virtual IList<PeriodDependentPremiumConfiguration> Configurations { get; set; } = new List<PeriodDependentPremiumConfiguration>();

        /// <summary>
        /// Takes over the flags and replaces the configurations; Id, definition and regulation
        /// stay.
        /// </summary>
        public void ImportDto(PeriodDependentPremiumDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            AreHolidayPremiumsReducing = dto.AreHolidayPremiumsReducing;
            IsConsideredInTimeAccount = dto.IsConsideredInTimeAccount;
            IsEvaluationBasedOnWorkingDays = dto.IsEvaluationBasedOnWorkingDays;
            IsUsingMinRequiredWorkingTimes = dto.IsUsingMinRequiredWorkingTimes;
            // Copied even when IsUsingMinRequiredWorkingTimes is false, so the stored minimum
            // survives switching the flag off and on again.
            MinRequiredWorkingTimes = dto.MinRequiredWorkingTimes;
            // The old configuration list is replaced, not updated. A null dto list leaves the
            // premium with no configurations.
            Configurations = (dto.Configurations ?? Enumerable.Empty<PeriodDependentPremiumConfigurationDto>())
                .Select(configuration => new PeriodDependentPremiumConfiguration(configuration))
                .ToList();
        }

        /// <summary>
        /// A null Configurations list is sent as an empty one. PremiumDefinitionId comes from the
        /// inherited DefinitionId.
        /// </summary>
        public PeriodDependentPremiumDto ToDto()
        {
            return new PeriodDependentPremiumDto
            {
                Id = Id,
                PremiumDefinitionId = DefinitionId,
                AreHolidayPremiumsReducing = AreHolidayPremiumsReducing,
                IsConsideredInTimeAccount = IsConsideredInTimeAccount,
                IsEvaluationBasedOnWorkingDays = IsEvaluationBasedOnWorkingDays,
                IsUsingMinRequiredWorkingTimes = IsUsingMinRequiredWorkingTimes,
                MinRequiredWorkingTimes = MinRequiredWorkingTimes,
                Configurations = (Configurations ?? new List<PeriodDependentPremiumConfiguration>()).Select(configuration => configuration.ToDto()).ToList()
            };
        }
    }
}
