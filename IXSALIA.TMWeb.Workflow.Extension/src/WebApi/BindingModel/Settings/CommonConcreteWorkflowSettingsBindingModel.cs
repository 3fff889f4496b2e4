/*
 * Carries four switches of one workflow type between the model layer and the client: whether it is
 * enabled, and whether pre-examination, examination and approval are active. The DTO constructor
 * and ToDto copy the same flags in opposite directions, and derived settings models reuse the DTO
 * constructor through base(dto).
 */
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings
{
    /// <summary>
    /// Whether a workflow type is enabled and which review steps it runs through.
    /// </summary>
    public class CommonConcreteWorkflowSettingsBindingModel
    {
        public CommonConcreteWorkflowSettingsBindingModel()
        {
        }

        public CommonConcreteWorkflowSettingsBindingModel(CommonConcreteWorkflowSettingsDto dto)
        {
            // dto is read without a null check, so a null dto raises NullReferenceException.
            IsEnabled = dto.IsEnabled;
            IsPreexaminationActivated = dto.IsPreexaminationActivated;
            IsExaminationActivated = dto.IsExaminationActivated;
            IsApprovalActivated = dto.IsApprovalActivated;
        }

        public bool IsEnabled { get; set; }

        public bool IsPreexaminationActivated { get; set; }

        public bool IsExaminationActivated { get; set; }

        public bool IsApprovalActivated { get; set; }

        /// <summary>
        /// Only the four flags are copied. Calling this on a derived model drops its extra fields,
        /// such as the default absence cause, which need that model's own ToDto overload.
        /// </summary>
        public CommonConcreteWorkflowSettingsDto ToDto() => new CommonConcreteWorkflowSettingsDto
        {
            IsEnabled = IsEnabled,
            IsPreexaminationActivated = IsPreexaminationActivated,
            IsExaminationActivated = IsExaminationActivated,
            IsApprovalActivated = IsApprovalActivated
        };
    }
}
