/*
 * Holds the Lodas tax consultant and client numbers; unlike the Dalug configuration, neither
 * carries required or range validation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Configuration
{
    public class LodasConfigurationEntity
    {
        [Key] public long Id { get; set; }

        public int TaxConsultantNumber { get; set; }

        public int ClientNumber { get; set; }
    }
}
