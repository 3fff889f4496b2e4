/*
 * Overtime premium definitions get their own table, and their type comes from the class rather
 * than a column.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Premium;

namespace IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition
{
    [Table("OvertimePremiumDefinition")]
    public class OvertimePremiumDefinition : PremiumDefinition
    {
        public override PremiumType PremiumType => PremiumType.OvertimePremium;
    }
}
