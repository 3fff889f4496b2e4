using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebEntityModel.Absence;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel.ChangeHistory.Absence
{
    /// <summary>
    /// A copy of an absence as it was before (IsOldValue) or after a change. The key is the id of
    /// the change entry together with IsOldValue, so an entry has at most one copy of each. The
    /// absence's own id is kept in AbsenceId. Each kind has a table of its own; this class is not
    /// mapped itself.
    /// </summary>
    public abstract class AbsenceForChangeHistory
    {
        protected AbsenceForChangeHistory()
        {
            WeekdayValidity = new AbsenceWeekdayValidityEntity();
        }

        protected AbsenceForChangeHistory(AbsenceDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            AbsenceId = dto.Id;
            AbsenceCauseId = dto.AbsenceCauseId;
            FirstDayOfAbsence = dto.FirstDayOfAbsence.DateTime.Date;
            LastDayOfAbsence = dto.LastDayOfAbsence.DateTime.Date;
            CalculationTypeForAbsenceDuration = dto.CalculationTypeForAbsenceDuration;
            FixedDurationValue = dto.FixedDurationValue;
            IsOnlyValidAtWorkingDays = dto.IsOnlyValidAtWorkingDays;
            DayEvaluation = dto.DayEvaluation;
            WeekdayValidity = new AbsenceWeekdayValidityEntity(dto.WeekdayValidity);
        }

        [Key, Column(Order = 0)]
        public long Id { get; set; }

        [Key, Column(Order = 1)]
        public bool IsOldValue { get; set; }

        public long AbsenceId { get; set; }

        public long AbsenceCauseId { get; set; }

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
        /// The dto gets the absence's own id; its cause is given by id only.
        /// </summary>
        public AbsenceDtoT ToDto<AbsenceDtoT>()
            where AbsenceDtoT : AbsenceDto, new()
        {
            return new AbsenceDtoT
            {
                Id = AbsenceId,
                AbsenceCauseId = AbsenceCauseId,
                FirstDayOfAbsence = FirstDayOfAbsence.ToItensoDate(),
                LastDayOfAbsence = LastDayOfAbsence.ToItensoDate(),
                CalculationTypeForAbsenceDuration = CalculationTypeForAbsenceDuration,
                FixedDurationValue = FixedDurationValue,
                IsOnlyValidAtWorkingDays = IsOnlyValidAtWorkingDays,
                DayEvaluation = DayEvaluation,
                WeekdayValidity = (WeekdayValidity ?? new AbsenceWeekdayValidityEntity()).ToDto()
            };
        }
    }
}
