using System;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel.Absence
{
    /// <summary>
    /// What staff and group absences share. Each kind has a table of its own; this class is not
    /// mapped itself.
    /// </summary>
    public abstract class AbsenceEntity
    {
        protected AbsenceEntity()
        {
            WeekdayValidity = new AbsenceWeekdayValidityEntity();
        }

        public long Id { get; set; }

        [Column("CauseId")]
        public long AbsenceCauseId { get; set; }

        [ForeignKey(nameof(AbsenceCauseId))]
        public virtual AbsenceCause AbsenceCause { get; set; }

        public DateTime FirstDayOfAbsence { get; set; }

        public DateTime LastDayOfAbsence { get; set; }

        public CalculationForAbsenceDurationType CalculationTypeForAbsenceDuration { get; set; }

        /// <summary>
        /// Kept as a tick count; FixedDurationValue is the unmapped view of it.
        /// </summary>
        [Column("FixedDurationValue")]
        public long? FixedDurationValueAsTicks { get; set; }

        [NotMapped]
        public TimeSpan? FixedDurationValue
        {
            get => FixedDurationValueAsTicks.HasValue ? TimeSpan.FromTicks(FixedDurationValueAsTicks.Value) : (TimeSpan?)null;
            set => FixedDurationValueAsTicks = value?.Ticks;
        }

        public bool IsOnlyValidAtWorkingDays { get; set; }

        public AbsenceDayEvaluationType DayEvaluation { get; set; }

        public AbsenceWeekdayValidityEntity WeekdayValidity { get; set; }

        /// <summary>
        /// Fills the values every absence dto has; the cause is given if it is loaded or can be
        /// loaded.
        /// </summary>
        protected void ExportTo(AbsenceDto dto)
        {
            dto.Id = Id;
            dto.AbsenceCauseId = AbsenceCauseId;
            dto.AbsenceCause = AbsenceCause?.ToMinimumAbsenceCauseDto();
            dto.FirstDayOfAbsence = FirstDayOfAbsence.ToItensoDate();
            dto.LastDayOfAbsence = LastDayOfAbsence.ToItensoDate();
            dto.CalculationTypeForAbsenceDuration = CalculationTypeForAbsenceDuration;
            dto.FixedDurationValue = FixedDurationValue;
            dto.IsOnlyValidAtWorkingDays = IsOnlyValidAtWorkingDays;
            dto.DayEvaluation = DayEvaluation;
            dto.WeekdayValidity = (WeekdayValidity ?? new AbsenceWeekdayValidityEntity()).ToDto();
        }

        /// <summary>
        /// Takes every value but the Id; the days are kept as calendar dates.
        /// </summary>
        protected void ImportFrom(AbsenceDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            AbsenceCauseId = dto.AbsenceCauseId;
            FirstDayOfAbsence = dto.FirstDayOfAbsence.DateTime.Date;
            LastDayOfAbsence = dto.LastDayOfAbsence.DateTime.Date;
            CalculationTypeForAbsenceDuration = dto.CalculationTypeForAbsenceDuration;
            FixedDurationValue = dto.FixedDurationValue;
            IsOnlyValidAtWorkingDays = dto.IsOnlyValidAtWorkingDays;
            DayEvaluation = dto.DayEvaluation;
            WeekdayValidity = new AbsenceWeekdayValidityEntity(dto.WeekdayValidity);
        }
    }
}
