/*
 * Builds the calculation view of a Dalug export definition from its entity, copying the id and
 * converting any monthly capturing definition.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Dalug;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Dalug
{
    public class DalugExportDefinitionForCalculationDto
        : ExportDefinitionForCalculationBaseDto<DalugMonthlyCapturingDefinitionForCalculationDto>
    {
        public DalugExportDefinitionForCalculationDto()
        {}

        public DalugExportDefinitionForCalculationDto(DalugExportDefinitionEntity exportDefinitionEntity)
        {
            ImportDalugExportDefinitionEntity(exportDefinitionEntity);
        }

        private void ImportDalugExportDefinitionEntity(DalugExportDefinitionEntity dalugExportDefinitionEntity)
        {
            CheckUtils.EnsureNotNull(new[] {dalugExportDefinitionEntity});

            this.Id = dalugExportDefinitionEntity.Id;
            // A missing monthly capturing definition stays null rather than becoming an empty one,
            // so consumers must check MonthlyCapturingDefinition before reading its wage types.
            this.MonthlyCapturingDefinition = dalugExportDefinitionEntity.MonthlyCapturingDefinition != null ? new DalugMonthlyCapturingDefinitionForCalculationDto(dalugExportDefinitionEntity.MonthlyCapturingDefinition) : null;
        }
    }
}
