/*
 * Keeps an overtime premium's settings and its configurations and converts them to and from the
 * dto. ImportDto overwrites the four flags and swaps the configuration list for fresh entities
 * built from the dto. ToDto adds the inherited Id and definition key and converts each
 * configuration back.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium.Overtime
{
    /// <summary>
    /// A premium on overtime within a premium regulation; its configurations are deleted with it.
    /// </summary>
    [Table("OvertimePremium")]
    public class OvertimePremium : PremiumBase
    {
        public bool AreHolidayPremiumsReducing { get; set; }

        public bool ArePeriodDependentPremiumsReducing { get; set; }

        public bool IsConsideringCreditedAbsenceHours { get; set; }

        /// <summary>
        /// Starts as an empty list, so a premium created with new can be converted before any
        /// configuration is added.
        /// </summary>
        public virtual IList<OvertimePremiumConfiguration> Configurations { get; set; } = new List<OvertimePremiumConfiguration>();

        /// <summary>
        /// Takes over the flags and replaces the configurations; Id, definition and regulation
        /// stay.
        /// </summary>
        public void ImportDto(OvertimePremiumDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            AreHolidayPremiumsReducing = dto.AreHolidayPremiumsReducing;
            ArePeriodDependentPremiumsReducing = dto.ArePeriodDependentPremiumsReducing;
            IsConsideredInTimeAccount = dto.IsConsideredInTimeAccount;
            IsConsideringCreditedAbsenceHours = dto.IsConsideringCreditedAbsenceHours;
            // A new list replaces the old one instead of updating it, so the new configurations
            // carry no Id. A null dto list yields no configurations.
            Configurations = (dto.Configurations ?? Enumerable.Empty<OvertimePremiumConfigurationDto>())
                .Select(configuration => new OvertimePremiumConfiguration(configuration))
                .ToList();
        }

        /// <summary>
        /// PremiumDefinitionId comes from the inherited DefinitionId. A null Configurations list is
        /// sent as an empty one.
        /// </summary>
        public OvertimePremiumDto ToDto()
        {
            return new OvertimePremiumDto
            {
                Id = Id,
                PremiumDefinitionId = DefinitionId,
                AreHolidayPremiumsReducing = AreHolidayPremiumsReducing,
                ArePeriodDependentPremiumsReducing = ArePeriodDependentPremiumsReducing,
                IsConsideredInTimeAccount = IsConsideredInTimeAccount,
                IsConsideringCreditedAbsenceHours = IsConsideringCreditedAbsenceHours,
                Configurations = (Configurations ?? new List<OvertimePremiumConfiguration>()).Select(configuration => configuration.ToDto()).ToList()
            };
        }
    }
}
