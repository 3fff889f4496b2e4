/*
 * Groups the four kinds of premium under one numbered, named regulation and converts it to two
 * dtos. The minimum dto has just the header fields; the full dto has every premium and the
 * definitions they use. ImportDto changes only the header, so premiums are edited through their
 * own entities. Premiums merges the four lists into one sequence for code that needs only the
 * shared PremiumBase part.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Holiday;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Overtime;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.PeriodDependent;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.WorkingDayTotalTime;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium.Regulation
{
    /// <summary>
    /// A set of premiums that contracts or the global evaluation parameters refer to. Its premiums
    /// are deleted with it.
    /// </summary>
    public class PremiumRegulation
    {
        public PremiumRegulation()
        {
        }

        /// <summary>
        /// Goes through ImportDto, so the dto's Id is ignored and the premium lists start empty.
        /// </summary>
        public PremiumRegulation(MinimumPremiumRegulationDto dto)
        {
            ImportDto(dto);
        }

        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Indexed for lookups but not declared unique, so as far as this class goes two
        /// regulations may share a number.
        /// </summary>
        [Index]
        public long Number { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Each list starts empty, so a new regulation has no premiums instead of null lists.
        /// </summary>
        public virtual IList<OvertimePremium> OvertimePremiums { get; set; } = new List<OvertimePremium>();

        public virtual IList<PeriodDependentPremium> PeriodDependentPremiums { get; set; } = new List<PeriodDependentPremium>();

        public virtual IList<WorkingDayTotalTimePremium> WorkingDayTotalTimePremiums { get; set; } = new List<WorkingDayTotalTimePremium>();

        public virtual IList<HolidayPremium> HolidayPremiums { get; set; } = new List<HolidayPremium>();

        /// <summary>
        /// The premiums of all kinds, as far as they are loaded.
        /// </summary>
        [NotMapped]
        public IEnumerable<PremiumBase> Premiums =>
            (OvertimePremiums ?? Enumerable.Empty<PremiumBase>())
                .Concat(PeriodDependentPremiums ?? Enumerable.Empty<PremiumBase>())
                .Concat(WorkingDayTotalTimePremiums ?? Enumerable.Empty<PremiumBase>())
                .Concat(HolidayPremiums ?? Enumerable.Empty<PremiumBase>());

        /// <summary>
        /// Takes over number, name and description; the Id and the premiums stay.
        /// </summary>
        public void ImportDto(MinimumPremiumRegulationDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Number = dto.Number;
            Name = dto.Name;
            Description = dto.Description;
        }

        /// <summary>
        /// Holds only the header fields. No premium is read, so no list needs to be loaded.
        /// </summary>
        public MinimumPremiumRegulationDto ToMinimumDto()
        {
            return new MinimumPremiumRegulationDto
            {
                Id = Id,
                Number = Number,
                Name = Name,
                Description = Description
            };
        }

        /// <summary>
        /// Lists the premiums of all kinds and the definitions they use.
        /// </summary>
        public PremiumRegulationDto ToDto()
        {
            // Definitions are collected across all four kinds, with unloaded ones skipped and
            // duplicates removed by Distinct. So an overtime and a holiday premium on the same
            // loaded definition instance yield one definition dto.
            return new PremiumRegulationDto
            {
                Id = Id,
                Number = Number,
                Name = Name,
                Description = Description,
                OvertimePremiums = (OvertimePremiums ?? new List<OvertimePremium>()).Select(premium => premium.ToDto()).ToList(),
                PeriodDependentPremiums = (PeriodDependentPremiums ?? new List<PeriodDependentPremium>()).Select(premium => premium.ToDto()).ToList(),
                WorkingDayTotalTimePremiums = (WorkingDayTotalTimePremiums ?? new List<WorkingDayTotalTimePremium>()).Select(premium => premium.ToDto()).ToList(),
                HolidayPremiums = (HolidayPremiums ?? new List<HolidayPremium>()).Select(premium => premium.ToDto()).ToList(),
                PremiumDefinitions = Premiums
                    .Select(premium => premium.Definition)
                    .Where(definition => definition != null)
                    .Distinct()
                    .Select(definition => definition.ToDto())
                    .ToList()
            };
        }
    }
}
