/*
 * Exposes custom absence workflow types and their global settings to callers, passing almost every
 * operation straight to the custom-workflow-type data accessor. Only creation runs inside a
 * read-committed transaction from the inherited transaction wrapper. Reads, saves, the editability
 * check and deletion call the accessor directly. The second accessor, for custom absence
 * workflows, has one use: finding which custom type a given workflow instance belongs to. Beyond
 * the two injected accessors, no state is kept between calls.
 */
namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    using System;
    using TMWebCoreInterfaces.Workflow;
    using TMWebModel.Workflow;
    using TMWebTransaction;
    using Model.CustomWorkflowType;
    using System.Data;
    using DatabaseAccessor;
    using DatabaseAccessor.Absence;
    using IXSALIA.Library.Utils.Common;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using TMWebModel;
    using TMWebModel.License;
    using Model.Settings.Custom;

    public class CustomWorkflowTypeCore : TransactionCore, ICustomWorkflowTypeCore
    {
        private readonly ICustomWorkflowTypeDataAccessor customWorkflowTypeDataAccessor;
        private readonly ICustomAbsenceWorkflowDataAccessor customAbsenceWorkflowDataAccessor;

        public CustomWorkflowTypeCore(
            ICustomWorkflowTypeDataAccessor customWorkflowTypeDataAccessor,
            ICustomAbsenceWorkflowDataAccessor customAbsenceWorkflowDataAccessor)
        {
            this.customWorkflowTypeDataAccessor = customWorkflowTypeDataAccessor;
            this.customAbsenceWorkflowDataAccessor = customAbsenceWorkflowDataAccessor;
        }

        public async Task<CustomAbsenceWorkflowTypeDto> CreateCustomAbsenceWorkflowTypeAsync(
            CreateCustomAbsenceWorkflowTypeDto crateWorkflowTypeDto,
            CancellationToken cancellationToken)
        {
            // The null check runs before the transaction wrapper is generated, so this validation
            // is not part of the transactional work.
            CheckUtils.EnsureNotNull(crateWorkflowTypeDto);

            // Creation is the only write in this class wrapped in a transaction. The single-type
            // save, the settings save and the delete below call the accessor without one.
            return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(
                async () =>
                {
                    return await this.customWorkflowTypeDataAccessor.CreateCustomAbsenceWorkflowTypeAsync(crateWorkflowTypeDto, cancellationToken);
                });
        }

        public async Task<IEnumerable<CustomAbsenceWorkflowTypeDto>> GetAllCustomAbsenceWorkflowTypesAsync(CancellationToken cancellationToken)
        {
            // The result is returned exactly as the accessor supplies it, with no filtering or
            // ordering here.
            return await this.customWorkflowTypeDataAccessor.GetAllCustomAbsenceWorkflowTypesAsync(cancellationToken);
        }

        public async Task<CustomAbsenceWorkflowTypeDto> GetSingleCustomAbsenceWorkflowTypeAsync(long workflowTypeId, CancellationToken cancellationToken)
        {
            return await this.customWorkflowTypeDataAccessor.GetSingleCustomAbsenceWorkflowTypeAsync(workflowTypeId, cancellationToken);
        }

        public async Task<CustomAbsenceWorkflowTypeDto> SaveSingleCustomAbsenceWorkflowTypeAsync(
            long workflowTypeId,
            CustomAbsenceWorkflowTypeDto customAbsenceWorkflowType,
            CancellationToken cancellationToken)
        {
            // The id and the DTO are forwarded separately; nothing here checks that they describe
            // the same type.
            return await this.customWorkflowTypeDataAccessor.SaveSingleCustomAbsenceWorkflowTypeAsync(workflowTypeId, customAbsenceWorkflowType, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<bool> IsCustomAbsenceWorkflowTypeEditableAsync(long workflowTypeId, CancellationToken cancellationToken)
        {
            // The accessor method lacks the Async suffix but returns a task, which is awaited
            // here.
            return await this.customWorkflowTypeDataAccessor.IsCustomAbsenceWorkflowTypeEditable(workflowTypeId, cancellationToken);
        }

        /// <inheritdoc />
        public async Task<GlobalCustomWorkflowTypeSettingsDto> GetAllCustomWorkflowTypeSettingsAsync(CancellationToken cancellationToken)
        {
            return await this.customWorkflowTypeDataAccessor.GetAllCustomWorkflowTypeSettingsAsync(cancellationToken);
        }

        /// <inheritdoc />
        public async Task<GlobalCustomWorkflowTypeSettingsDto> SaveAllCustomWorkflowTypeSettingsAsync(
            SaveCustomWorkflowTypeSettingsDto customWorkflowTypeSettings,
            CancellationToken cancellationToken)
        {
            return await this.customWorkflowTypeDataAccessor.SaveAllCustomWorkflowTypeSettingsAsync(customWorkflowTypeSettings, cancellationToken);
        }



        /// <summary>
        /// Maps a workflow instance to the id of its custom type. Built-in workflow types have no
        /// custom type, so they yield null instead of an id.
        /// </summary>
        public async Task<long?> GetCustomWorkflowTypeIdFromWorkflowAsync(
            WorkflowType workflowType,
            long workflowId,
            CancellationToken cancellationToken)
        {
            switch (workflowType)
            {
                // The four built-in types share one branch: they return null without any database
                // access, and workflowId is ignored.
                case WorkflowType.SupplementTimeBookings:
                case WorkflowType.DeleteTimeBookings:
                case WorkflowType.CreateLeaveAbsence:
                case WorkflowType.CreateOvertimeCompensationAbsence:
                {
                    return null;
                }
                case WorkflowType.CreateCustomAbsenceWorkflow:
                {
                    // Only custom absence workflows need a lookup. The workflow is loaded by its
                    // id, and the id of its custom type is read from the loaded DTO.
                    var customAbsenceDto = await this.customAbsenceWorkflowDataAccessor.GetAsync(workflowId, cancellationToken);
                    return customAbsenceDto.CustomWorkflowType.Id;
                }

                // Any other value, including a numeric value cast to the enum, throws
                // ArgumentOutOfRangeException carrying the parameter name and the value. A new
                // workflow type must therefore be added to this switch before it can be resolved.
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(workflowType), workflowType, null);
                }
            }
        }

        /// <inheritdoc />
        public async Task<CustomAbsenceWorkflowTypeDto> DeleteSingleCustomAbsenceWorkflowTypeAsync(
            long workflowTypeId,
            CancellationToken cancellationToken)
        {
            // Deletion is passed straight through and returns the DTO the accessor hands back.
            return await this.customWorkflowTypeDataAccessor.DeleteCustomAbsenceWorkflowTypeAsync(workflowTypeId, cancellationToken);
        }
    }
}
