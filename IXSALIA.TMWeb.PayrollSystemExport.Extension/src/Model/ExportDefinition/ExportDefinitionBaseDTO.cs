/*
 * Holds the Number and Description that every export definition transfer object shares, and copies
 * them from an entity. A derived class either passes the entity to the protected constructor or
 * calls the protected import itself after a parameterless construction.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition
{
    public abstract class ExportDefinitionBaseDto
    {
        protected ExportDefinitionBaseDto()
        {
        }

        protected ExportDefinitionBaseDto(ExportDefinitionEntity exportDefinitionEntity)
        {
            ImportExportDefinitionEntity(exportDefinitionEntity);
        }

        public int Number { get; set; }
        public string Description { get; set; }

        protected void ImportExportDefinitionEntity(ExportDefinitionEntity exportDefinitionEntity)
        {
            CheckUtils.EnsureNotNull(exportDefinitionEntity);

            Number = exportDefinitionEntity.Number;
            Description = exportDefinitionEntity.Description;
        }
    }
}
