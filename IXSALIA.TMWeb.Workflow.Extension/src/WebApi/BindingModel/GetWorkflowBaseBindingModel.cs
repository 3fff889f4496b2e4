/*
 * Maps the fields every workflow shares from a WorkflowDto into a response model. The derived
 * response models call the DTO constructor, which runs the protected ImportDto, so this copying
 * lives in one place. A subclass built through the parameterless constructor can call ImportDto
 * itself.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using System;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel
{
    /// <summary>
    /// Response fields shared by every workflow, filled from a <see cref="WorkflowDto" />.
    /// </summary>
    public class GetWorkflowBaseBindingModel
    {
        public GetWorkflowBaseBindingModel()
        {
        }

        public GetWorkflowBaseBindingModel(WorkflowDto dto)
        {
            ImportDto(dto);
        }

        public long Id { get; set; }

        public WorkflowTypeWebApi Type { get; set; }

        public WorkflowStateTypeWebApi State { get; set; }

        public DateTimeOffset Started { get; set; }

        public DateTimeOffset Updated { get; set; }

        public long? CreatorId { get; set; }

        public GetDateFrameBindingModel Period { get; set; }

        public string CreationReason { get; set; }

        public string ResultReason { get; set; }

        public WorkflowResultTypeWebApi? ResultType { get; set; }

        public long? CustomWorkflowTypeId { get; set; }

        protected void ImportDto(WorkflowDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            // Type and State are cast by number into their WebApi enums, so each pair of enums
            // must keep matching values.
            Type = (WorkflowTypeWebApi)dto.Type;
            State = (WorkflowStateTypeWebApi)dto.State;
            Started = dto.Started;
            Updated = dto.Updated;
            CreatorId = dto.CreatorId;
            // A missing period stays null rather than becoming an empty date frame, so clients
            // must allow Period to be absent.
            Period = dto.Period != null ? new GetDateFrameBindingModel(dto.Period) : null;
            CreationReason = dto.CreationReason;
            ResultReason = dto.ResultReason;
            // The nullable cast keeps a null ResultType null; any other value is carried over by
            // its number.
            ResultType = (WorkflowResultTypeWebApi?)dto.ResultType;
            CustomWorkflowTypeId = dto.CustomWorkflowTypeId;
        }
    }
}
