using IXSALIA.TMWeb.TMWebApi.BindingModels.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.CustomWorkflowType
{
    /// <summary>
    /// The reason a custom workflow type cannot be edited: workflows of it exist.
    /// </summary>
    public class CustomWorkflowTypeManipulabilityReasonBindingModel : ManipulabilityReasonBindingModel
    {
        public CustomWorkflowTypeManipulabilityReasonBindingModel() : base(ManipulabilityReasonType.CustomWorkflowTypeIsAlreadyUsed)
        {
        }
    }
}
