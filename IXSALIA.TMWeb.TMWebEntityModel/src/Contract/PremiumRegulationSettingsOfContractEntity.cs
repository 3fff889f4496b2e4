using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;

namespace IXSALIA.TMWeb.TMWebEntityModel.Contract
{
    /// <summary>
    /// Which premium regulation a contract's staff get. The contract's key is the key of the row
    /// (see TMWebEntities).
    /// </summary>
    public class PremiumRegulationSettingsOfContractEntity
    {
        public PremiumRegulationSettingsOfContractEntity()
        {
        }

        public PremiumRegulationSettingsOfContractEntity(PremiumRegulationSettingsDto dto)
        {
            ImportDto(dto);
        }

        [Key]
        public long ContractId { get; set; }

        [Column("TypeNumber")]
        public PremiumRegulationSourceType SourceType { get; set; }

        /// <summary>
        /// The regulation of the contract; only used with the matching source type.
        /// </summary>
        public long? PremiumRegulationId { get; set; }

        public virtual PremiumRegulation PremiumRegulation { get; set; }

        public PremiumRegulationSettingsDto ToDto()
        {
            return new PremiumRegulationSettingsDto
            {
                SourceType = SourceType,
                PremiumRegulationId = PremiumRegulationId
            };
        }

        /// <summary>
        /// The same settings for no contract yet, e.g. for a copy of the contract.
        /// </summary>
        public PremiumRegulationSettingsOfContractEntity CloneWithoutAssignedContract()
        {
            return new PremiumRegulationSettingsOfContractEntity
            {
                SourceType = SourceType,
                PremiumRegulationId = PremiumRegulationId
            };
        }

        public void ImportDto(PremiumRegulationSettingsDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            SourceType = dto.SourceType;
            PremiumRegulationId = dto.PremiumRegulationId;
        }
    }
}
