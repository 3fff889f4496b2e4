/*
 * Dalug wage type that adds an external id, one calculation template and the monthly capturing
 * definitions that list it; because both sides hold collections, the link to those definitions is
 * many-to-many.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Dalug;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Dalug;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType
{
    public class DalugWageTypeEntity : WageTypeEntity
    {
        [Key]
        public override long Id { get; set; }

        /// <summary>
        /// Accepted range is 1 to 9999.
        /// </summary>
        [Range(1, 9999)]
        public int ExternalId { get; set; }

        /// <summary>
        /// Nothing marks this reference as required, so a wage type may exist without a template.
        /// </summary>
        public DalugCalculationEntity CalculationTemplate { get; set; }
        public virtual IList<DalugMonthlyCapturingDefinitionEntity> MonthlyCapturingDefinitions { get; set; }
    }
}
