/*
 * Request body for saving the global workflow settings; both the time booking part and the absence
 * part are required.
 */
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings
{
    public class PostGlobalWorkflowSettingsBindingModel
    {
        [Required]
        public TimeBookingWorkflowSettingsBindingModel TimeBooking { get; set; }

        [Required]
        public AbsenceWorkflowSettingsBindingModel Absence { get; set; }
    }
}
