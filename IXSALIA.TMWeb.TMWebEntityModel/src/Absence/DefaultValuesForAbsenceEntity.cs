/*
 * Holds the values a cause gives a new absence at the start, and converts them to and from the
 * dto. The constructor taking a dto and ToDto copy the same four values, so a round trip keeps
 * them. The fixed duration passes through its unmapped TimeSpan view, which reads and writes the
 * stored tick count.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel.Absence
{
    /// <summary>
    /// Values a new absence of a cause starts with, stored as columns of the owning row.
    /// </summary>
    [ComplexType]
    public class DefaultValuesForAbsenceEntity
    {
        public DefaultValuesForAbsenceEntity()
        {
        }

        public DefaultValuesForAbsenceEntity(DefaultValuesForAbsenceDto dto)
        {
            // A null dto gives the values a new dto starts with, so callers such as
            // AbsenceCause.ImportDto can pass a missing default block without checking it first.
            var source = dto ?? new DefaultValuesForAbsenceDto();
            IsDefaultOnlyValidAtWorkingDays = source.IsDefaultOnlyValidAtWorkingDays;
            DefaultDayEvaluation = source.DefaultDayEvaluation;
            DefaultForCalculationForAbsenceDurationType = source.DefaultForCalculationForAbsenceDurationType;
            // Goes through the setter of the unmapped view, which stores the tick count in the
            // mapped column.
            DefaultFixedDurationValue = source.DefaultFixedDurationValue;
        }

        public bool IsDefaultOnlyValidAtWorkingDays { get; set; }

        public AbsenceDayEvaluationType DefaultDayEvaluation { get; set; }

        public CalculationForAbsenceDurationType DefaultForCalculationForAbsenceDurationType { get; set; }

        /// <summary>
        /// Kept as a tick count; DefaultFixedDurationValue is the unmapped view of it.
        /// </summary>
        [Column("DefaultFixedDurationValue")]
        public long? DefaultFixedDurationValueAsTicks { get; set; }

        [NotMapped]
        public TimeSpan? DefaultFixedDurationValue
        {
            // A null tick count maps to a null TimeSpan and back; for example 9000000000 ticks
            // read as 15 minutes, and 15 minutes written give 9000000000 ticks.
            get => DefaultFixedDurationValueAsTicks.HasValue ? TimeSpan.FromTicks(DefaultFixedDurationValueAsTicks.Value) : (TimeSpan?)null;
            set => DefaultFixedDurationValueAsTicks = value?.Ticks;
        }

        public DefaultValuesForAbsenceDto ToDto()
        {
            return new DefaultValuesForAbsenceDto
            {
                IsDefaultOnlyValidAtWorkingDays = IsDefaultOnlyValidAtWorkingDays,
                DefaultDayEvaluation = DefaultDayEvaluation,
                DefaultForCalculationForAbsenceDurationType = DefaultForCalculationForAbsenceDurationType,
                DefaultFixedDurationValue = DefaultFixedDurationValue
            };
        }
    }
}
