/*
 * Holds the tax consultant and client numbers for the Dalug export, both required and
 * range-checked by data annotations.
 */
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Configuration
{
    public class DalugConfigurationEntity
    {
        /// <summary>
        /// Defaults to 1, so a new instance points at key 1 unless set otherwise.
        /// </summary>
        [Key] public long Id { get; set; } = 1;

        [Range(1000, 9999999)]
        [Required]
        public int TaxConsultantNumber { get; set; }

        [Range(1, 99999)]
        [Required]
        public int ClientNumber { get; set; }
    }
}
