/*
 * Extends the delete workflow response with IsTaskAvailable and implements
 * IHasWorkflowTaskFlagForOverview. The flag is passed in by the caller and is not read from the
 * DTO.
 */
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete
{
    public class GetDeleteTimeBookingsWorkflowWithTaskFlagBindingModel : GetDeleteTimeBookingsWorkflowBindingModel, IHasWorkflowTaskFlagForOverview
    {
        public GetDeleteTimeBookingsWorkflowWithTaskFlagBindingModel(DeleteTimeBookingsWorkflowDto dto, bool isTaskAvailable) : base(dto)
        {
            IsTaskAvailable = isTaskAvailable;
        }

        public bool IsTaskAvailable { get; set; }
    }
}
