/*
 * Dalug calculation template and its components; the template marks its overridden Id as key and
 * supplies a list typed to Dalug components.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Dalug
{
    public class DalugCalculationComponentEntity : CalculationComponentEntity
    {
        /// <summary>
        /// No Key attribute here, so the key comes from the Id naming convention.
        /// </summary>
        public override long Id { get; set; }
    }

    public class DalugCalculationEntity : CalculationEntity<DalugCalculationComponentEntity>
    {
        [Key]
        public override long Id { get; set; }

        public override IList<DalugCalculationComponentEntity> CalculationComponents { get; set; }
    }
}
