using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence
{
    /// <summary>
    /// Asks for an absence that is compensated by overtime. All its data lives in the workflow
    /// row.
    /// </summary>
    [Table("OvertimeCompensationAbsenceWorkflow")]
    public class OvertimeCompensationAbsenceWorkflowEntity : WorkflowEntity
    {
    }
}
