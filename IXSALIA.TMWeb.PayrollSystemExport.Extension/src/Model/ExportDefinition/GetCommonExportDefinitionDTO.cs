/*
 * Read model of a common export definition. The base constructor already copies Number and
 * Description from the entity and runs its not-null guard first; the constructor body then adds
 * the Id and assigns those two fields again from the same entity.
 */
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition
{
    public class GetCommonExportDefinitionDto : ExportDefinitionBaseDto
    {
        public GetCommonExportDefinitionDto(ExportDefinitionEntity exportDefinitionEntity) : base(exportDefinitionEntity)
        {
            Id = exportDefinitionEntity.Id;
            Description = exportDefinitionEntity.Description;
            Number = exportDefinitionEntity.Number;
        }

        public long Id { get; set; }
    }
}
