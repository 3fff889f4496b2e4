using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings
{
    /// <summary>
    /// Settings of an absence workflow type with the absence cause proposed for its absences.
    /// </summary>
    public class AbsenceConcreteWorkflowSettingsBindingModel : CommonConcreteWorkflowSettingsBindingModel
    {
        public AbsenceConcreteWorkflowSettingsBindingModel()
        {
        }

        public AbsenceConcreteWorkflowSettingsBindingModel(AbsenceConcreteWorkflowSettingsDto dto) : base(dto)
        {
            DefaultAbsenceCauseId = dto.DefaultAbsenceCause?.Id;
        }

        public long? DefaultAbsenceCauseId { get; set; }

        /// <summary>
        /// The default absence cause is taken from the given causes; an id that names none of them leaves it empty.
        /// </summary>
        public AbsenceConcreteWorkflowSettingsDto ToDto(IEnumerable<AbsenceCauseDto> absenceCauses) => new AbsenceConcreteWorkflowSettingsDto
        {
            IsEnabled = IsEnabled,
            IsPreexaminationActivated = IsPreexaminationActivated,
            IsExaminationActivated = IsExaminationActivated,
            IsApprovalActivated = IsApprovalActivated,
            DefaultAbsenceCause = absenceCauses.FirstOrDefault(absenceCause => absenceCause.Id == DefaultAbsenceCauseId)
        };
    }
}
