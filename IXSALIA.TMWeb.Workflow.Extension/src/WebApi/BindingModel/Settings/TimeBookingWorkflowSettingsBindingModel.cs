/*
 * Holds the settings of two time booking workflows, supplementing and deleting bookings, each as a
 * CommonConcreteWorkflowSettingsBindingModel. The DTO constructor wraps both parts and ToDto
 * unwraps them.
 */
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.TimeBooking;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings
{
    public class TimeBookingWorkflowSettingsBindingModel
    {
        public TimeBookingWorkflowSettingsBindingModel()
        {
        }

        public TimeBookingWorkflowSettingsBindingModel(TimeBookingWorkflowSettingsDto dto)
        {
            // dto and both of its parts are read without a null check, so a null here raises
            // NullReferenceException.
            Supplement = new CommonConcreteWorkflowSettingsBindingModel(dto.Supplement);
            Delete = new CommonConcreteWorkflowSettingsBindingModel(dto.Delete);
        }

        [Required]
        public CommonConcreteWorkflowSettingsBindingModel Supplement { get; set; }

        [Required]
        public CommonConcreteWorkflowSettingsBindingModel Delete { get; set; }

        /// <summary>
        /// Supplement and Delete must be set, or ToDto raises NullReferenceException.
        /// </summary>
        public TimeBookingWorkflowSettingsDto ToDto() => new TimeBookingWorkflowSettingsDto
        {
            Supplement = Supplement.ToDto(),
            Delete = Delete.ToDto()
        };
    }
}
