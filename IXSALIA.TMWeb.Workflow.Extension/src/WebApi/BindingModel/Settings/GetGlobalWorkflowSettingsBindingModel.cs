/*
 * Response model with all global workflow settings. It wraps the time booking part and the absence
 * part of a GlobalWorkflowSettingsDto in their binding models.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings
{
    public class GetGlobalWorkflowSettingsBindingModel
    {
        public GetGlobalWorkflowSettingsBindingModel(GlobalWorkflowSettingsDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // Both parts are passed on without a null check of their own.
            TimeBooking = new TimeBookingWorkflowSettingsBindingModel(dto.TimeBooking);
            Absence = new AbsenceWorkflowSettingsBindingModel(dto.Absence);
        }

        public TimeBookingWorkflowSettingsBindingModel TimeBooking { get; set; }

        public AbsenceWorkflowSettingsBindingModel Absence { get; set; }
    }
}
