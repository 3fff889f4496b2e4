/*
 * Read model of a custom absence workflow, built from its entity. The base constructor runs first
 * with the same entity. ImportEntity then replaces the workflow type with the absence-specific
 * type DTO and converts the entity's first and last dates into an Itenso date frame. It also
 * copies the start time, end time and hour values as already converted by the entity.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Absence
{
    public class CustomAbsenceWorkflowDto : CustomWorkflowDto
    {
        public CustomAbsenceWorkflowDto(CustomAbsenceWorkflowEntity workflowEntity) : base(workflowEntity)
        {
            ImportEntity(workflowEntity);
        }

        /// <summary>
        /// Hides the base property with a typed view over the same stored value. The getter uses
        /// as, so it returns null when the stored type DTO is not the absence subtype.
        /// </summary>
        public new CustomAbsenceWorkflowTypeDto CustomWorkflowType
        {
            get => base.CustomWorkflowType as CustomAbsenceWorkflowTypeDto;
            set => base.CustomWorkflowType = value;
        }

        public Itenso.TimePeriod.Time? StartTimeOfAbsence { get; set; }

        public Itenso.TimePeriod.Time? EndTimeOfAbsence { get; set; }

        public TimeSpan? NumberOfHours { get; set; }

        public IDateFrame Dates { get; set; }

        private void ImportEntity(CustomAbsenceWorkflowEntity workflowEntity)
        {
            CustomWorkflowType = new CustomAbsenceWorkflowTypeDto(workflowEntity.CustomWorkflowType);
            // Both ends come from the entity's first and last dates, so a one-day absence has
            // equal start and end.
            Dates = new DateFrame(workflowEntity.FirstDate.ToItensoDate(), workflowEntity.LastDate.ToItensoDate());
            StartTimeOfAbsence = workflowEntity.StartTimeOfAbsenceAsTime;
            EndTimeOfAbsence = workflowEntity.EndTimeOfAbsenceAsTime;
            NumberOfHours = workflowEntity.NumberOfHoursAsTimeSpan;
        }
    }
}
