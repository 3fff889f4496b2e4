/*
 * Extends the supplement workflow response with IsTaskAvailable and implements
 * IHasWorkflowTaskFlagForOverview. The flag comes from the caller, not from the DTO.
 */
using IXSALIA.TMWeb.Workflow.Extension.Model.TimeBooking;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Supplement
{
    public class GetSupplementTimeBookingsWorkflowWithTaskFlagBindingModel : GetSupplementTimeBookingsWorkflowBindingModel, IHasWorkflowTaskFlagForOverview
    {
        public GetSupplementTimeBookingsWorkflowWithTaskFlagBindingModel(SupplementTimeBookingsWorkflowDto dto, bool isTaskAvailable) : base(dto)
        {
            IsTaskAvailable = isTaskAvailable;
        }

        public bool IsTaskAvailable { get; set; }
    }
}
