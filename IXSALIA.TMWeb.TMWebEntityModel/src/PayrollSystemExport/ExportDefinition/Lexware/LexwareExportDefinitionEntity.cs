/*
 * Lexware export definition that adds a required one-to-one monthly capturing definition to the
 * number, description and contract links of the base.
 */
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware
{
    public class LexwareExportDefinitionEntity : ExportDefinitionEntity
    {
        [Key]
        public override long Id { get; set; }

        [Required]
        public virtual LexwareMonthlyCapturingDefinitionEntity MonthlyCapturingDefinition { get; set; }
    }
}
