/*
 * Lexware calculation template and its components; the template marks its overridden Id as key and
 * supplies a list typed to Lexware components.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lexware
{
    public class LexwareCalculationComponentEntity : CalculationComponentEntity
    {
        /// <summary>
        /// No Key attribute here, so the key comes from the Id naming convention.
        /// </summary>
        public override long Id { get; set; }
    }

    public class LexwareCalculationEntity : CalculationEntity<LexwareCalculationComponentEntity>
    {
        [Key]
        public override long Id { get; set; }

        public override IList<LexwareCalculationComponentEntity> CalculationComponents { get; set; }
    }
}
