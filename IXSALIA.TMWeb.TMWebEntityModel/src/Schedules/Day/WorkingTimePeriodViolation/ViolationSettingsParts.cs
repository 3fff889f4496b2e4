using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.WorkingTimePeriod.Violation;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day.WorkingTimePeriodViolation
{
    /// <summary>
    /// How violations of the flexitime period are punished; not checked unless enabled.
    /// </summary>
    [ComplexType]
    public class FlexitimePeriodViolationSettings
    {
        public bool IsEnabled { get; set; }

        public ViolationPunishmentApproachType ViolationPunishmentApproach { get; set; }

        public TotalTimeReductionSettings TotalTimeReductionSettings { get; set; } = new TotalTimeReductionSettings();

        public RoundingSettings RoundingSettings { get; set; } = new RoundingSettings();

        /// <summary>
        /// Violations shorter than this many minutes are not punished; null punishes every
        /// violation.
        /// </summary>
        public int? MinimalViolation { get; set; }

        /// <summary>
        /// Enabled exactly when a dto is given.
        /// </summary>
        public void ImportDto(WorkingTimePeriodViolationSettingsDto dto)
        {
            IsEnabled = dto != null;

            if (dto == null)
            {
                return;
            }

            ViolationPunishmentApproach = dto.ViolationPunishmentApproach;
            TotalTimeReductionSettings = new TotalTimeReductionSettings(dto.TotalTimeReductionSettings);
            RoundingSettings = new RoundingSettings(dto.RoundingSettings);
            MinimalViolation = dto.MinimalViolation;
        }

        /// <summary>
        /// Null when the check is disabled.
        /// </summary>
        public FlexitimePeriodViolationSettingsDto ToDto()
        {
            if (!IsEnabled)
            {
                return null;
            }

            return new FlexitimePeriodViolationSettingsDto
            {
                ViolationPunishmentApproach = ViolationPunishmentApproach,
                TotalTimeReductionSettings = TotalTimeReductionSettings?.ToDto(),
                RoundingSettings = RoundingSettings?.ToDto(),
                MinimalViolation = MinimalViolation
            };
        }
    }

    /// <summary>
    /// How violations of the core time period are punished; not checked unless enabled.
    /// </summary>
    [ComplexType]
    public class CoreTimePeriodViolationSettings
    {
        public bool IsEnabled { get; set; }

        public CoreTimePeriodViolationTypeToPunishType ViolationTypeToPunish { get; set; }

        public ViolationPunishmentApproachType ViolationPunishmentApproach { get; set; }

        public TotalTimeReductionSettings TotalTimeReductionSettings { get; set; } = new TotalTimeReductionSettings();

        public RoundingSettings RoundingSettings { get; set; } = new RoundingSettings();

        /// <summary>
        /// Violations shorter than this many minutes are not punished; null punishes every
        /// violation.
        /// </summary>
        public int? MinimalViolation { get; set; }

        /// <summary>
        /// Enabled exactly when a dto is given.
        /// </summary>
        public void ImportDto(CoreTimePeriodViolationSettingsDto dto)
        {
            IsEnabled = dto != null;

            if (dto == null)
            {
                return;
            }

            ViolationTypeToPunish = dto.ViolationTypeToPunish;
            ViolationPunishmentApproach = dto.ViolationPunishmentApproach;
            TotalTimeReductionSettings = new TotalTimeReductionSettings(dto.TotalTimeReductionSettings);
            RoundingSettings = new RoundingSettings(dto.RoundingSettings);
            MinimalViolation = dto.MinimalViolation;
        }

        /// <summary>
        /// Null when the check is disabled.
        /// </summary>
        public CoreTimePeriodViolationSettingsDto ToDto()
        {
            if (!IsEnabled)
            {
                return null;
            }

            return new CoreTimePeriodViolationSettingsDto
            {
                ViolationTypeToPunish = ViolationTypeToPunish,
                ViolationPunishmentApproach = ViolationPunishmentApproach,
                TotalTimeReductionSettings = TotalTimeReductionSettings?.ToDto(),
                RoundingSettings = RoundingSettings?.ToDto(),
                MinimalViolation = MinimalViolation
            };
        }
    }

    /// <summary>
    /// Reduces the total time by at most <see cref="MaximalAdjustment"/> minutes; not applied
    /// unless enabled.
    /// </summary>
    [ComplexType]
    public class TotalTimeReductionSettings
    {
        public TotalTimeReductionSettings()
        {
        }

        /// <summary>
        /// Enabled exactly when a dto is given.
        /// </summary>
        public TotalTimeReductionSettings(TotalTimeReductionSettingsDto dto)
        {
            IsEnabled = dto != null;

            if (dto == null)
            {
                return;
            }

            MaximalAdjustment = dto.Reduction;
            Type = dto.Type;
        }

        public bool IsEnabled { get; set; }

        public int MaximalAdjustment { get; set; }

        public TotalTimeReductionType Type { get; set; }

        public TotalTimeReductionSettingsDto ToDto()
        {
            if (!IsEnabled)
            {
                return null;
            }

            return new TotalTimeReductionSettingsDto
            {
                Reduction = MaximalAdjustment,
                Type = Type
            };
        }
    }

    /// <summary>
    /// Rounds booked times down to the minute step; not applied unless enabled.
    /// </summary>
    [ComplexType]
    public class RoundingSettings
    {
        public RoundingSettings()
        {
        }

        /// <summary>
        /// Enabled exactly when a dto is given.
        /// </summary>
        public RoundingSettings(RoundingSettingsDto dto)
        {
            IsEnabled = dto != null;

            if (dto == null)
            {
                return;
            }

            RoundDownToMinuteStep = dto.RoundDownToMinuteStep;
        }

        public bool IsEnabled { get; set; }

        public int RoundDownToMinuteStep { get; set; }

        public RoundingSettingsDto ToDto()
        {
            if (!IsEnabled)
            {
                return null;
            }

            return new RoundingSettingsDto
            {
                RoundDownToMinuteStep = RoundDownToMinuteStep
            };
        }
    }
}
