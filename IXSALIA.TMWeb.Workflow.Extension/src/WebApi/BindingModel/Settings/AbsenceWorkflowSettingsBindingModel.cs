/*
 * Holds the settings of two absence workflows, leave and overtime compensation, each as an
 * AbsenceConcreteWorkflowSettingsBindingModel. The DTO constructor wraps both parts and ToDto
 * unwraps them.
 */
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Absence;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings
{
    public class AbsenceWorkflowSettingsBindingModel
    {
        public AbsenceWorkflowSettingsBindingModel()
        {
        }

        public AbsenceWorkflowSettingsBindingModel(AbsenceWorkflowSettingsDto dto)
        {
            // dto and both of its parts are read without a null check, so a null at either level
            // raises NullReferenceException.
            Leave = new AbsenceConcreteWorkflowSettingsBindingModel(dto.Leave);
            OvertimeCompensation = new AbsenceConcreteWorkflowSettingsBindingModel(dto.OvertimeCompensation);
        }

        [Required]
        public AbsenceConcreteWorkflowSettingsBindingModel Leave { get; set; }

        [Required]
        public AbsenceConcreteWorkflowSettingsBindingModel OvertimeCompensation { get; set; }

        /// <summary>
        /// Leave and OvertimeCompensation must not be null here. Both look up their default absence
        /// cause in the same absenceCauses sequence, which is enumerated once per part.
        /// </summary>
        public AbsenceWorkflowSettingsDto ToDto(IEnumerable<AbsenceCauseDto> absenceCauses) => new AbsenceWorkflowSettingsDto
        {
            Leave = Leave.ToDto(absenceCauses),
            OvertimeCompensation = OvertimeCompensation.ToDto(absenceCauses)
        };
    }
}
