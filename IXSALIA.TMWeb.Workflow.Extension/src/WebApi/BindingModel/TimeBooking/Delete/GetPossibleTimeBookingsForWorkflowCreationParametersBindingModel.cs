/*
 * Query parameters for the time bookings of one staff member's working day that can go into a new
 * delete workflow.
 */
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.TimeBooking.Delete
{
    public class GetPossibleTimeBookingsForWorkflowCreationParametersBindingModel
    {
        [AccessResource(ResourceType.Staff)]
        public long StaffId { get; set; }

        [Required]
        public PostDateBindingModel WorkingDay { get; set; }
    }
}
