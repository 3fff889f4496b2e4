using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Regulation;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium
{
    /// <summary>
    /// Common part of the premiums of a premium regulation. Not mapped itself: each premium kind
    /// has its own table. A premium is deleted with its regulation.
    /// </summary>
    public abstract class PremiumBase
    {
        [Key]
        public long Id { get; set; }

        public long DefinitionId { get; set; }

        [ForeignKey(nameof(DefinitionId))]
        public virtual PremiumDefinition Definition { get; set; }

        public long PremiumRegulationId { get; set; }

        [ForeignKey(nameof(PremiumRegulationId))]
        public virtual PremiumRegulation PremiumRegulation { get; set; }

        /// <summary>
        /// Whether the premium is credited to the time account.
        /// </summary>
        public bool IsConsideredInTimeAccount { get; set; }
    }
}
