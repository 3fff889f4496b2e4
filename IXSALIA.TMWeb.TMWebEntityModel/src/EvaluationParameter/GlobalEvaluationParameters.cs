/*
 * Stores the global evaluation parameters as one table row, and converts them to and from a dto
 * that nests the break and premium values in parameter groups. Each duration is stored as a long
 * tick count, in a column named without the AsTicks suffix. A NotMapped TimeSpan property reads
 * and writes that same field, so code works with TimeSpans while the database holds integers.
 * ImportDto is the only import path: the dto constructor calls it, and it can be called again to
 * overwrite an existing row while keeping its Id.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day;

namespace IXSALIA.TMWeb.TMWebEntityModel.EvaluationParameter
{
    /// <summary>
    /// The evaluation parameters that hold for all staff from the first day of their settings on.
    /// Durations are stored as tick counts; the TimeSpan properties are the unmapped views of them.
    /// </summary>
    [Table("EvaluationParameters")]
    public class GlobalEvaluationParameters
    {
        public GlobalEvaluationParameters()
        {
        }

        /// <summary>
        /// Uses the same import as ImportDto, so the dto gets the same null check and the same
        /// fallbacks for missing groups; the Id is not taken from the dto.
        /// </summary>
        public GlobalEvaluationParameters(GlobalEvaluationParametersDto dto)
        {
            ImportDto(dto);
        }

        public long Id { get; set; }

        #region Break parameters

        public bool FlexibleBreakSubtractBreakFromWorkingTime { get; set; }

        public bool WorkingTimeDependentBreakSubtractBreakFromWorkingTime { get; set; }

        /// <summary>
        /// Holds TimeSpan.Ticks at 10,000,000 per second, so a 30-minute minimum rest break is
        /// stored as 18,000,000,000 in the MinimumDurationOfRestBreak column.
        /// </summary>
        [Column("MinimumDurationOfRestBreak")]
        public long MinimumDurationOfRestBreakAsTicks { get; set; }

        /// <summary>
        /// Not mapped because it only reads and writes MinimumDurationOfRestBreakAsTicks, which
        /// already owns the column of this name.
        /// </summary>
        [NotMapped]
        public TimeSpan MinimumDurationOfRestBreak
        {
            get => MinimumDurationOfRestBreakAsTicks.ToTimeSpan();
            set => MinimumDurationOfRestBreakAsTicks = value.Ticks;
        }

        public bool WorkingTimeDependentBreakSubtractFullBreak { get; set; }

        public bool WorkingDayBreakSubtractFullBreak { get; set; }

        #endregion

        #region Premium parameters

        /// <summary>
        /// Null when no premium regulation applies.
        /// </summary>
        public long? PremiumRegulationId { get; set; }

        /// <summary>
        /// ToDto and ImportDto work only with PremiumRegulationId, so this navigation property is
        /// never read or set in this class.
        /// </summary>
        public virtual PremiumRegulation PremiumRegulation { get; set; }

        public bool RestrictPremiumBasesToCreditedWorkingTime { get; set; }

        #endregion

        /// <summary>
        /// Stored as ticks like the other durations, so eight hours becomes 288,000,000,000.
        /// </summary>
        [Column("MaximumCreditedHours")]
        public long MaximumCreditedHoursAsTicks { get; set; }

        [NotMapped]
        public TimeSpan MaximumCreditedHours
        {
            get => MaximumCreditedHoursAsTicks.ToTimeSpan();
            set => MaximumCreditedHoursAsTicks = value.Ticks;
        }

        public MaximumCreditedHoursProcessingType MaximumCreditedHoursProcessingType { get; set; }

        [Column("MinimumRestPeriodBetweenWorkingDays")]
        public long MinimumRestPeriodBetweenWorkingDaysAsTicks { get; set; }

        [NotMapped]
        public TimeSpan MinimumRestPeriodBetweenWorkingDays
        {
            get => MinimumRestPeriodBetweenWorkingDaysAsTicks.ToTimeSpan();
            set => MinimumRestPeriodBetweenWorkingDaysAsTicks = value.Ticks;
        }

        [Column("LongBreakDuration")]
        public long LongBreakDurationAsTicks { get; set; }

        [NotMapped]
        public TimeSpan LongBreakDuration
        {
            get => LongBreakDurationAsTicks.ToTimeSpan();
            set => LongBreakDurationAsTicks = value.Ticks;
        }

        [Column("FastSequenceOfTimeBookingsDuration")]
        public long FastSequenceOfTimeBookingsDurationAsTicks { get; set; }

        [NotMapped]
        public TimeSpan FastSequenceOfTimeBookingsDuration
        {
            get => FastSequenceOfTimeBookingsDurationAsTicks.ToTimeSpan();
            set => FastSequenceOfTimeBookingsDurationAsTicks = value.Ticks;
        }

        public RoundingBaseType RoundingBase { get; set; }

        /// <summary>
        /// Rebuilds the dto's nested BreakParameters and PremiumParameters groups from the flat
        /// columns. The durations go out as TimeSpans through the NotMapped properties. Only the
        /// premium regulation's key is exported, and the dto gets no Id from this row.
        /// </summary>
        public GlobalEvaluationParametersDto ToDto()
        {
            return new GlobalEvaluationParametersDto
            {
                BreakParameters = new BreakParametersDto
                {
                    FlexibleBreakSubtractBreakFromWorkingTime = FlexibleBreakSubtractBreakFromWorkingTime,
                    WorkingTimeDependentBreakSubtractBreakFromWorkingTime = WorkingTimeDependentBreakSubtractBreakFromWorkingTime,
                    MinimumDurationOfRestBreak = MinimumDurationOfRestBreak,
                    WorkingTimeDependentBreakSubtractFullBreak = WorkingTimeDependentBreakSubtractFullBreak,
                    WorkingDayBreakSubtractFullBreak = WorkingDayBreakSubtractFullBreak
                },
                PremiumParameters = new PremiumParametersDto
                {
                    PremiumRegulationId = PremiumRegulationId,
                    RestrictPremiumBasesToCreditedWorkingTime = RestrictPremiumBasesToCreditedWorkingTime
                },
                MaximumCreditedHours = MaximumCreditedHours,
                MaximumCreditedHoursProcessingType = MaximumCreditedHoursProcessingType,
                MinimumRestPeriodBetweenWorkingDays = MinimumRestPeriodBetweenWorkingDays,
                LongBreakDuration = LongBreakDuration,
                FastSequenceOfTimeBookingsDuration = FastSequenceOfTimeBookingsDuration,
                RoundingBase = RoundingBase
            };
        }

        /// <summary>
        /// Parameter groups the dto leaves empty take the dto's defaults.
        /// </summary>
        public void ImportDto(GlobalEvaluationParametersDto dto)
        {
            // This check comes before either group is read, because the fallbacks below cover only
            // null groups, not a null dto.
            CheckUtils.EnsureNotNull(dto);

            // A missing break group is replaced by a fresh BreakParametersDto, so every break
            // field is overwritten with that dto's defaults instead of keeping its old value.
            var breakParameters = dto.BreakParameters ?? new BreakParametersDto();
            FlexibleBreakSubtractBreakFromWorkingTime = breakParameters.FlexibleBreakSubtractBreakFromWorkingTime;
            WorkingTimeDependentBreakSubtractBreakFromWorkingTime = breakParameters.WorkingTimeDependentBreakSubtractBreakFromWorkingTime;
            MinimumDurationOfRestBreak = breakParameters.MinimumDurationOfRestBreak;
            WorkingTimeDependentBreakSubtractFullBreak = breakParameters.WorkingTimeDependentBreakSubtractFullBreak;
            WorkingDayBreakSubtractFullBreak = breakParameters.WorkingDayBreakSubtractFullBreak;

            // Only the key is set, so PremiumRegulation keeps whatever object it held until it is
            // loaded again.
            var premiumParameters = dto.PremiumParameters ?? new PremiumParametersDto();
            PremiumRegulationId = premiumParameters.PremiumRegulationId;
            RestrictPremiumBasesToCreditedWorkingTime = premiumParameters.RestrictPremiumBasesToCreditedWorkingTime;

            // These assignments go through the TimeSpan setters, which store the tick counts in
            // the mapped columns.
            MaximumCreditedHours = dto.MaximumCreditedHours;
            MaximumCreditedHoursProcessingType = dto.MaximumCreditedHoursProcessingType;
            MinimumRestPeriodBetweenWorkingDays = dto.MinimumRestPeriodBetweenWorkingDays;
            LongBreakDuration = dto.LongBreakDuration;
            FastSequenceOfTimeBookingsDuration = dto.FastSequenceOfTimeBookingsDuration;
            RoundingBase = dto.RoundingBase;
        }
    }
}
