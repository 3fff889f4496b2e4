/*
 * Request payload carrying only the name of a new custom absence workflow type.
 */
namespace IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType
{
    public class CreateCustomAbsenceWorkflowTypeDto
    {
        public string Name { get; set; }
    }
}
