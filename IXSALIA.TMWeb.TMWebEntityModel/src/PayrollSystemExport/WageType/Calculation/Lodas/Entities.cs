/*
 * Lodas calculation template and its components; the template marks its overridden Id as key and
 * supplies a list typed to Lodas components.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lodas
{
    public class LodasCalculationComponentEntity : CalculationComponentEntity
    {
        /// <summary>
        /// No Key attribute here, so the key comes from the Id naming convention.
        /// </summary>
        public override long Id { get; set; }
    }

    public class LodasCalculationEntity : CalculationEntity<LodasCalculationComponentEntity>
    {
        [Key]
        public override long Id { get; set; }

        public override IList<LodasCalculationComponentEntity> CalculationComponents { get; set; }
    }
}
