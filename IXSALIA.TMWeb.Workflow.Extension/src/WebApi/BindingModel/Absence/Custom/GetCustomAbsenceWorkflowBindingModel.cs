/*
 * Response model for a custom absence workflow, built from a CustomAbsenceWorkflowDto. The base
 * import fills the common fields, then ImportDto adds the dates, the optional start and end times
 * and the hour count.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using System;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Absence.Custom
{
    public class GetCustomAbsenceWorkflowBindingModel : GetWorkflowBaseBindingModel
    {
        public GetCustomAbsenceWorkflowBindingModel(CustomAbsenceWorkflowDto dto)
        {
            ImportDto(dto);
        }

        public MinimumShortTimeBindingModel StartTimeOfAbsence { get; set; }

        public MinimumShortTimeBindingModel EndTimeOfAbsence { get; set; }

        [Range(typeof(TimeSpan), "00:00:00", "168:00:00")]
        public Nullable<TimeSpan> NumberOfHours { get; set; }

        public GetDateFrameBindingModel Dates { get; set; }

        private void ImportDto(CustomAbsenceWorkflowDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            base.ImportDto(dto);

            // Wraps dto.Dates with no null check of its own.
            Dates = new GetDateFrameBindingModel(dto.Dates);

            // Each time is wrapped only when the DTO holds a value, and otherwise the property
            // stays null. This mirrors the optional start and end times accepted when the workflow
            // is created.
            StartTimeOfAbsence = dto.StartTimeOfAbsence.HasValue ? new MinimumShortTimeBindingModel(dto.StartTimeOfAbsence.Value) : null;
            EndTimeOfAbsence = dto.EndTimeOfAbsence.HasValue ? new MinimumShortTimeBindingModel(dto.EndTimeOfAbsence.Value) : null;
            NumberOfHours = dto.NumberOfHours;
        }
    }

}
