/*
 * Copies a Lodas export definition entity into its calculation form: the id, plus a calculation
 * copy of the monthly capturing definition when the entity has one.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lodas
{
    /// <summary>
    /// Calculation-side copy of a Lodas export definition; the monthly capturing definition stays
    /// null when the entity has none.
    /// </summary>
    public class LodasExportDefinitionForCalculationDto
        : ExportDefinitionForCalculationBaseDto<LodasMonthlyCapturingDefinitionForCalculationDto>
    {
        public LodasExportDefinitionForCalculationDto()
        {}

        /// <summary>
        /// Everything is filled by ImportLodasExportDefinitionEntity; the parameterless constructor
        /// leaves Id at 0 and the monthly capturing definition unset.
        /// </summary>
        public LodasExportDefinitionForCalculationDto(LodasExportDefinitionEntity exportDefinitionEntity)
        {
            ImportLodasExportDefinitionEntity(exportDefinitionEntity);
        }

        private void ImportLodasExportDefinitionEntity(LodasExportDefinitionEntity lodasExportDefinitionEntity)
        {
            CheckUtils.EnsureNotNull(new[] {lodasExportDefinitionEntity});

            this.Id = lodasExportDefinitionEntity.Id;
            // Building the capturing DTO splits its wage types by kind and throws
            // NotSupportedException for any kind other than Day or TimeSpan.
            this.MonthlyCapturingDefinition = lodasExportDefinitionEntity.MonthlyCapturingDefinition != null ? new LodasMonthlyCapturingDefinitionForCalculationDto(lodasExportDefinitionEntity.MonthlyCapturingDefinition) : null;
        }
    }
}
