/*
 * Request body for creating a custom absence workflow. It is validated by data annotations and
 * turned into a CreateCustomAbsenceWorkflowDto.
 */
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.Workflow.Extension.Model.Absence;
using System;
using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Absence.Custom
{
    public class CreateCustomAbsenceWorkflowBindingModel
    {
        [Required]
        public PostDateFrameBindingModel Dates { get; set; }

        [Required]
        public long CustomWorkflowTypeId { get; set; }

        [StringLength(250)] public string Reason { get; set; }

        public PostShortTimeBindingModel StartTimeOfAbsence { get; set; }

        public PostShortTimeBindingModel EndTimeOfAbsence { get; set; }

        /// <summary>
        /// The range runs from zero to seven days (7.00:00:00, that is 168 hours). A null value
        /// passes, because RangeAttribute accepts null.
        /// </summary>
        [Range(typeof(TimeSpan), "00:00:00", "7.00:00:00")]
        public Nullable<TimeSpan> NumberOfHours { get; set; }

        /// <summary>
        /// Started is stamped with the server clock when the conversion runs and is never taken
        /// from the request. The creator id comes from the caller. A missing start time, end time
        /// or date frame becomes null.
        /// </summary>
        public CreateCustomAbsenceWorkflowDto ToCreateCustomAbsenceWorkflowDto(long creatorId) => new CreateCustomAbsenceWorkflowDto
        {
            CustomWorkflowTypeId = CustomWorkflowTypeId,
            Dates = Dates?.ToDateFrame(),
            Started = DateTimeOffset.Now,
            CreationReason = Reason,
            CreatorId = creatorId,
            StartTimeOfAbsence = StartTimeOfAbsence?.ToTime(),
            EndTimeOfAbsence = EndTimeOfAbsence?.ToTime(),
            NumberOfHours = this.NumberOfHours,
        };
    }
}
