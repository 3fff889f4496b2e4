/*
 * Keeps a total-time premium's flags and configurations and converts them to and from the dto.
 * ImportDto overwrites the three flags and swaps the configuration list for new entities. ToDto
 * adds the inherited Id and definition key and converts each configuration back.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Premium.WorkingDayTotalTime;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium.WorkingDayTotalTime
{
    /// <summary>
    /// A premium on the total time of a working day within a premium regulation; its
    /// configurations are deleted with it.
    /// </summary>
    [Table("WorkingDayTotalTimePremium")]
    public class WorkingDayTotalTimePremium : PremiumBase
    {
        public bool AreHolidayPremiumsReducing { get; set; }

        public bool IsConsideringCreditedAbsenceHours { get; set; }

        /// <summary>
        /// Starts empty, so a premium made with new converts to a dto with no configurations.
        /// </summary>
        public virtual IList<WorkingDayTotalTimePremiumConfiguration> Configurations { get; set; } = new List<WorkingDayTotalTimePremiumConfiguration>();

        /// <summary>
        /// Takes over the flags and replaces the configurations; Id, definition and regulation
        /// stay.
        /// </summary>
        public void ImportDto(WorkingDayTotalTimePremiumDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            AreHolidayPremiumsReducing = dto.AreHolidayPremiumsReducing;
            IsConsideredInTimeAccount = dto.IsConsideredInTimeAccount;
            IsConsideringCreditedAbsenceHours = dto.IsConsideringCreditedAbsenceHours;
            // A new list replaces the old one, and the new configurations have no Id yet. A null
            // dto list leaves none.
            Configurations = (dto.Configurations ?? Enumerable.Empty<WorkingDayTotalTimePremiumConfigurationDto>())
                .Select(configuration => new WorkingDayTotalTimePremiumConfiguration(configuration))
                .ToList();
        }

        /// <summary>
        /// A null Configurations list is sent as an empty one. PremiumDefinitionId is the inherited
        /// DefinitionId.
        /// </summary>
        public WorkingDayTotalTimePremiumDto ToDto()
        {
            return new WorkingDayTotalTimePremiumDto
            {
                Id = Id,
                PremiumDefinitionId = DefinitionId,
                AreHolidayPremiumsReducing = AreHolidayPremiumsReducing,
                IsConsideredInTimeAccount = IsConsideredInTimeAccount,
                IsConsideringCreditedAbsenceHours = IsConsideringCreditedAbsenceHours,
                Configurations = (Configurations ?? new List<WorkingDayTotalTimePremiumConfiguration>()).Select(configuration => configuration.ToDto()).ToList()
            };
        }
    }
}
