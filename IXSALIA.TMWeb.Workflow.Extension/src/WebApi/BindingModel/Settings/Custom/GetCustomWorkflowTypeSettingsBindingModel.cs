/*
 * Response model with the settings of each custom absence workflow type, built by wrapping every
 * DTO entry.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings.Custom;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Settings.Custom
{
    public class GetCustomWorkflowTypeSettingsBindingModel
    {
        public GetCustomWorkflowTypeSettingsBindingModel(GlobalCustomWorkflowTypeSettingsDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // ToList converts all entries once, at construction, instead of on each enumeration.
            AbsenceSettings = dto.AbsenceSettings.Select(settings => new CustomAbsenceWorkflowTypeSettingsBindingModel(settings)).ToList();
        }

        public IEnumerable<CustomAbsenceWorkflowTypeSettingsBindingModel> AbsenceSettings { get; set; }
    }
}
