/*
 * Request payload for creating a custom absence workflow. It holds the date frame, optional start
 * and end times or a number of hours, and the id of the custom type.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

namespace IXSALIA.TMWeb.Workflow.Extension.Model.Absence
{
    public class CreateCustomAbsenceWorkflowDto : CreateWorkflowBaseDto
    {
        public IDateFrame Dates { get; set; }

        public Itenso.TimePeriod.Time? StartTimeOfAbsence { get; set; }

        public Itenso.TimePeriod.Time? EndTimeOfAbsence { get; set; }

        public TimeSpan? NumberOfHours { get; set; }

        /// <summary>
        /// Not nullable, so it defaults to zero when it is not set.
        /// </summary>
        public long CustomWorkflowTypeId { get; set; }
    }
}
