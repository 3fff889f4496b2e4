using System;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebEntityModel.Workflow.Absence
{
    /// <summary>
    /// Absence request of a customer-defined absence workflow type. Times and the number of hours
    /// are stored as ticks; null means not declared.
    /// </summary>
    [Table("CustomAbsenceWorkflow")]
    public class CustomAbsenceWorkflowEntity : CustomWorkflowEntity
    {
        public long? StartTimeOfAbsence { get; set; }

        public long? EndTimeOfAbsence { get; set; }

        public long? NumberOfHours { get; set; }

        [NotMapped]
        public Time? StartTimeOfAbsenceAsTime
        {
            get => StartTimeOfAbsence?.ToTime();
            set => StartTimeOfAbsence = value?.Ticks;
        }

        [NotMapped]
        public Time? EndTimeOfAbsenceAsTime
        {
            get => EndTimeOfAbsence?.ToTime();
            set => EndTimeOfAbsence = value?.Ticks;
        }

        [NotMapped]
        public TimeSpan? NumberOfHoursAsTimeSpan
        {
            get => NumberOfHours?.ToTimeSpan();
            set => NumberOfHours = value?.Ticks;
        }
    }
}
