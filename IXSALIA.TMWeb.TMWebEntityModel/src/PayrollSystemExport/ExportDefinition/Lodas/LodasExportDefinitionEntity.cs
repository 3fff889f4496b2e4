/*
 * Lodas export definition that adds a required one-to-one monthly capturing definition to the
 * number, description and contract links of the base.
 */
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lodas
{
    public class LodasExportDefinitionEntity : ExportDefinitionEntity
    {
        [Key]
        public override long Id { get; set; }

        [Required] 
        public virtual LodasMonthlyCapturingDefinitionEntity MonthlyCapturingDefinition { get; set; }
    }
}
