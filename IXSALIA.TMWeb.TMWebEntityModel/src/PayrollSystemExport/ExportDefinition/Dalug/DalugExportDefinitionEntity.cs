/*
 * Dalug export definition that adds a required one-to-one monthly capturing definition to the
 * number, description and contract links of the base.
 */
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Dalug
{
    public class DalugExportDefinitionEntity : ExportDefinitionEntity
    {
        [Key]
        public override long Id { get; set; }

        [Required]
        public virtual DalugMonthlyCapturingDefinitionEntity MonthlyCapturingDefinition { get; set; }
    }
}
