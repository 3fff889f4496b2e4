using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Dalug;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lexware;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lodas;
using IXSALIA.TMWeb.TMWebModel.Premium;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition
{
    /// <summary>
    /// A premium that can be used in premium regulations. Each premium type has its own table
    /// sharing this row's key.
    /// </summary>
    [Table("PremiumDefinition")]
    public abstract class PremiumDefinition
    {
        [Key]
        public long Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Unique over all premium definitions.
        /// </summary>
        [Index(IsUnique = true)]
        [StringLength(50)]
        public string ShortName { get; set; }

        public bool IsActive { get; set; }

        public bool IsAddedAutomaticallyToNewPremiumRegulation { get; set; }

        [NotMapped]
        public abstract PremiumType PremiumType { get; }

        public virtual IList<DalugCalculationComponentEntity> DalugCalculationComponentEntities { get; set; }

        public virtual IList<LodasCalculationComponentEntity> LodasCalculationComponentEntities { get; set; }

        public virtual IList<LexwareCalculationComponentEntity> LexwareCalculationComponentEntities { get; set; }

        /// <summary>
        /// Reads the three component collections, so they have to be loaded.
        /// </summary>
        [NotMapped]
        public bool IsUsedInAnyCalculationComponentEntity =>
            DalugCalculationComponentEntities?.Count > 0
            || LodasCalculationComponentEntities?.Count > 0
            || LexwareCalculationComponentEntities?.Count > 0;

        /// <summary>
        /// Takes over everything but the Id and the premium type.
        /// </summary>
        public void ImportDto(PremiumDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Name = dto.Name;
            ShortName = dto.ShortName;
            IsActive = dto.IsActive;
            IsAddedAutomaticallyToNewPremiumRegulation = dto.IsAddedAutomaticallyToNewPremiumRegulation;
        }

        /// <summary>
        /// Whether the definition can be deleted is not known here and is left false.
        /// </summary>
        public PremiumDefinitionDto ToDto()
        {
            return new PremiumDefinitionDto
            {
                Id = Id,
                Name = Name,
                ShortName = ShortName,
                PremiumType = PremiumType,
                IsActive = IsActive,
                IsAddedAutomaticallyToNewPremiumRegulation = IsAddedAutomaticallyToNewPremiumRegulation
            };
        }

        public MinimumPremiumDefinitionDto ToMinimumPremiumDefinitionDto()
        {
            return new MinimumPremiumDefinitionDto
            {
                Id = Id,
                Name = Name,
                ShortName = ShortName,
                PremiumType = PremiumType
            };
        }
    }
}
