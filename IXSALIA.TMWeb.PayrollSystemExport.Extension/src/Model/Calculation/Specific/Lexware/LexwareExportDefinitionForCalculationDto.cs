/*
 * Builds the calculation view of a Lexware export definition from its entity, copying the id. The
 * monthly capturing definition is converted when present; otherwise it stays null.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lexware
{
    public class LexwareExportDefinitionForCalculationDto : ExportDefinitionForCalculationBaseDto<LexwareMonthlyCapturingDefinitionForCalculationDto>
    {
        public LexwareExportDefinitionForCalculationDto()
        {}

        public LexwareExportDefinitionForCalculationDto(LexwareExportDefinitionEntity exportDefinitionEntity)
        {
            ImportLexwareExportDefinitionEntity(exportDefinitionEntity);
        }

        private void ImportLexwareExportDefinitionEntity(LexwareExportDefinitionEntity lexwareExportDefinitionEntity)
        {
            CheckUtils.EnsureNotNull(new[] {lexwareExportDefinitionEntity});

            this.Id = lexwareExportDefinitionEntity.Id;
            // Unlike the Dalug counterpart, the nested DTO has no parameterless constructor, so it
            // can only be created from an entity, as here.
            this.MonthlyCapturingDefinition = lexwareExportDefinitionEntity.MonthlyCapturingDefinition != null ? new LexwareMonthlyCapturingDefinitionForCalculationDto(lexwareExportDefinitionEntity.MonthlyCapturingDefinition) : null;
        }

    }
}
