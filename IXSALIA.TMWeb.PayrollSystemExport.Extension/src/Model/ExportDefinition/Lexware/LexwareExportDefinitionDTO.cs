/*
 * Maps a stored Lexware export definition entity into a transfer object. The entity constructor
 * runs a private import that fills Number and Description through the base class, then sets the Id
 * and a nested monthly capturing definition built from the entity's own.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware
{
    public class LexwareExportDefinitionDto : ExportDefinitionBaseDto
    {
        public LexwareExportDefinitionDto()
        {
        }

        /// <summary>
        /// Chains to the parameterless base constructor, so the import runs once here and not also
        /// in the base.
        /// </summary>
        public LexwareExportDefinitionDto(LexwareExportDefinitionEntity exportDefinitionEntity)
        {
            ImportExportDefinitionEntity(exportDefinitionEntity);
        }

        public long Id { get; set; }
        public LexwareMonthlyCapturingDefinitionDto MonthlyCapturingDefinition { get; set; }

        private void ImportExportDefinitionEntity(LexwareExportDefinitionEntity exportDefinitionEntity)
        {
            CheckUtils.EnsureNotNull(exportDefinitionEntity);

            // The base prefix is needed: without it, overload resolution picks this more specific
            // private method again and it recurses.
            base.ImportExportDefinitionEntity(exportDefinitionEntity);

            Id = exportDefinitionEntity.Id;
            MonthlyCapturingDefinition = new LexwareMonthlyCapturingDefinitionDto(exportDefinitionEntity
                                            .MonthlyCapturingDefinition);
        }
    }
}
