/*
 * Wraps a CustomWorkflowEntity as a WorkflowDto. The constructor adds no fields of its own and
 * hands the entity to the base constructor, which imports the shared workflow fields.
 */
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Itenso.TimePeriod;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;

namespace IXSALIA.TMWeb.Workflow.Extension.Model
{
    public class CustomWorkflowDto : WorkflowDto
    {
        public CustomWorkflowDto(CustomWorkflowEntity entity)
       : base(entity) 
        { }
    }
}
