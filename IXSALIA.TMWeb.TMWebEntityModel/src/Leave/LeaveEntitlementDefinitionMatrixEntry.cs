using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Leave
{
    /// <summary>
    /// The entitlement from the given age and seniority on; the entries go with their definition.
    /// </summary>
    public class LeaveEntitlementDefinitionMatrixEntry
    {
        public long Id { get; set; }

        public long DefinitionId { get; set; }

        [ForeignKey(nameof(DefinitionId))]
        public virtual LeaveEntitlementDefinition Definition { get; set; }

        public int AgeOfStaff { get; set; }

        public int SeniorityOfStaff { get; set; }

        public int Entitlement { get; set; }
    }
}
