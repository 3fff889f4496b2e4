/*
 * Maps a stored Dalug export definition entity into a transfer object. The entity constructor runs
 * a private import that first fills the shared Number and Description through the base class, then
 * sets the Id and builds a nested monthly capturing definition from the entity's own.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Dalug;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug
{
    public class DalugExportDefinitionDto : ExportDefinitionBaseDto
    {
        public DalugExportDefinitionDto()
        {
        }

        /// <summary>
        /// Chains to the parameterless base constructor, so the import runs once here and not also
        /// in the base.
        /// </summary>
        public DalugExportDefinitionDto(DalugExportDefinitionEntity exportDefinitionEntity)
        {
            ImportExportDefinitionEntity(exportDefinitionEntity);
        }

        public long Id { get; set; }
        public DalugMonthlyCapturingDefinitionDto MonthlyCapturingDefinition { get; set; }

        private void ImportExportDefinitionEntity(DalugExportDefinitionEntity exportDefinitionEntity)
        {
            CheckUtils.EnsureNotNull(exportDefinitionEntity);

            // The base prefix is needed: without it, overload resolution picks this more specific
            // private method again and it recurses.
            base.ImportExportDefinitionEntity(exportDefinitionEntity);

            Id = exportDefinitionEntity.Id;
            MonthlyCapturingDefinition = new DalugMonthlyCapturingDefinitionDto
                (exportDefinitionEntity.MonthlyCapturingDefinition);
        }
    }
}
