using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow
{
    /// <summary>
    /// Workflow of a type the customer defined (see <see cref="Settings.CustomWorkflowTypeEntity"/>).
    /// </summary>
    [Table("CustomWorkflow")]
    public class CustomWorkflowEntity : WorkflowEntity
    {
    }
}
