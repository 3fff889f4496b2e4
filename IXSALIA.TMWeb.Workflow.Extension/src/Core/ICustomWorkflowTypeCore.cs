/*
 * Contract for managing custom absence workflow types: creating, listing, reading, saving and
 * deleting a type by id, and checking whether it is editable. It also reads and saves all custom
 * type settings at once and maps a workflow back to its custom type id.
 */
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    public interface ICustomWorkflowTypeCore
    {
        Task<CustomAbsenceWorkflowTypeDto> CreateCustomAbsenceWorkflowTypeAsync(CreateCustomAbsenceWorkflowTypeDto crateWorkflowTypeDto, CancellationToken cancellationToken);

        Task<IEnumerable<CustomAbsenceWorkflowTypeDto>> GetAllCustomAbsenceWorkflowTypesAsync(CancellationToken cancellationToken);

        Task<CustomAbsenceWorkflowTypeDto> GetSingleCustomAbsenceWorkflowTypeAsync(long workflowTypeId, CancellationToken cancellationToken);

        Task<CustomAbsenceWorkflowTypeDto> SaveSingleCustomAbsenceWorkflowTypeAsync(long workflowTypeId, CustomAbsenceWorkflowTypeDto customAbsenceWorkflowType,
            CancellationToken cancellationToken);

        /// <summary>
        /// Editability is asked per type id, so callers can check it before saving or deleting that
        /// type.
        /// </summary>
        Task<bool> IsCustomAbsenceWorkflowTypeEditableAsync(long workflowTypeId, CancellationToken cancellationToken);

        Task<GlobalCustomWorkflowTypeSettingsDto> GetAllCustomWorkflowTypeSettingsAsync(CancellationToken cancellationToken);

        Task<GlobalCustomWorkflowTypeSettingsDto> SaveAllCustomWorkflowTypeSettingsAsync(SaveCustomWorkflowTypeSettingsDto customWorkflowTypeSettings, CancellationToken cancellationToken);

        /// <summary>
        /// The result is nullable, so callers must handle a workflow for which no custom type id is
        /// returned.
        /// </summary>
        Task<long?> GetCustomWorkflowTypeIdFromWorkflowAsync(WorkflowType workflowType, long workflowId, CancellationToken cancellationToken);

        Task<CustomAbsenceWorkflowTypeDto> DeleteSingleCustomAbsenceWorkflowTypeAsync(long workflowTypeId, CancellationToken cancellationToken);
    }
}
