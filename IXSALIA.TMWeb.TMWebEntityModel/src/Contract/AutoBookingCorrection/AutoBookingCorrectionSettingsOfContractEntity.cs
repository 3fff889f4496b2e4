/*
 * Maps a contract's automatic booking correction between the nested AutoBookingCorrectionDto and
 * flat nullable columns. The dto constructor flattens each part through null-propagating reads, so
 * a part the dto leaves out leaves its columns null. ToDto rebuilds the tree bottom up through the
 * private To… helpers, which turn an unset group of columns back into a null part, and drops a
 * parent when all its children are null. CloneWithoutAssignedContract copies only the setting
 * columns, so ContractId stays 0 and Contract stays unset on the copy.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Contract.AutoBookingCorrection;

namespace IXSALIA.TMWeb.TMWebEntityModel.Contract.AutoBookingCorrection
{
    /// <summary>
    /// How the bookings of a contract's staff are corrected automatically; the contract's key is
    /// the key of the row. Durations are tick counts. A part of the settings exists exactly when
    /// one of its values is set (the core refuses parts without any value), so null columns stand
    /// for a part that is not used.
    /// </summary>
    public class AutoBookingCorrectionSettingsOfContractEntity
    {
        public AutoBookingCorrectionSettingsOfContractEntity()
        {
        }

        public AutoBookingCorrectionSettingsOfContractEntity(AutoBookingCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // Each TimeSpan is stored as its Ticks (100 ns each, so a 15 minute offset is stored
            // as 9,000,000,000); a null anywhere along the ?. chain leaves the column null.
            OnlineBookingsStartOffsetAsTicks = dto.ViaOffset?.OnlineBookings?.StartOffset?.Ticks;
            OnlineBookingsEndOffsetAsTicks = dto.ViaOffset?.OnlineBookings?.EndOffset?.Ticks;
            TerminalBookingsStartOffsetAsTicks = dto.ViaOffset?.TerminalBookings?.StartOffset?.Ticks;
            TerminalBookingsEndOffsetAsTicks = dto.ViaOffset?.TerminalBookings?.EndOffset?.Ticks;

            // The period is the value ToDto uses to decide whether a start or end part exists;
            // Before and After are only read back when it is set.
            WorkingTimePeriodStartPeriod = dto.ViaWorkingTimePeriod?.Start?.WorkingTimePeriod;
            WorkingTimePeriodStartBeforeAsTicks = dto.ViaWorkingTimePeriod?.Start?.Before?.Ticks;
            WorkingTimePeriodStartAfterAsTicks = dto.ViaWorkingTimePeriod?.Start?.After?.Ticks;
            WorkingTimePeriodEndPeriod = dto.ViaWorkingTimePeriod?.End?.WorkingTimePeriod;
            WorkingTimePeriodEndBeforeAsTicks = dto.ViaWorkingTimePeriod?.End?.Before?.Ticks;
            WorkingTimePeriodEndAfterAsTicks = dto.ViaWorkingTimePeriod?.End?.After?.Ticks;

            // The interval alone decides in ToDto whether raster settings exist. Threshold is not
            // nullable, so a step that is present always gives a tick count and only a missing
            // step gives null.
            RasterIntervalInMinutes = dto.ViaRaster?.RasterIntervalInMinutes;
            RasterWorkingTimeStartThresholdAsTicks = dto.ViaRaster?.WorkingTimeStart?.Threshold.Ticks;
            RasterWorkingTimeEndThresholdAsTicks = dto.ViaRaster?.WorkingTimeEnd?.Threshold.Ticks;
            RasterBreakStartThresholdAsTicks = dto.ViaRaster?.BreakStart?.Threshold.Ticks;
            RasterBreakEndThresholdAsTicks = dto.ViaRaster?.BreakEnd?.Threshold.Ticks;
        }

        /// <summary>
        /// The key is also the foreign key, so each contract has at most one row of these settings.
        /// </summary>
        [Key]
        [ForeignKey(nameof(Contract))]
        public long ContractId { get; set; }

        public virtual Contract Contract { get; set; }

        #region Correction via offset

        public long? OnlineBookingsStartOffsetAsTicks { get; set; }

        public long? OnlineBookingsEndOffsetAsTicks { get; set; }

        public long? TerminalBookingsStartOffsetAsTicks { get; set; }

        public long? TerminalBookingsEndOffsetAsTicks { get; set; }

        #endregion

        #region Correction via working time period

        public WorkingTimePeriodForAutoBookingCorrectionType? WorkingTimePeriodStartPeriod { get; set; }

        public long? WorkingTimePeriodStartBeforeAsTicks { get; set; }

        public long? WorkingTimePeriodStartAfterAsTicks { get; set; }

        public WorkingTimePeriodForAutoBookingCorrectionType? WorkingTimePeriodEndPeriod { get; set; }

        public long? WorkingTimePeriodEndBeforeAsTicks { get; set; }

        public long? WorkingTimePeriodEndAfterAsTicks { get; set; }

        #endregion

        #region Correction via raster

        public int? RasterIntervalInMinutes { get; set; }

        public long? RasterWorkingTimeStartThresholdAsTicks { get; set; }

        public long? RasterWorkingTimeEndThresholdAsTicks { get; set; }

        public long? RasterBreakStartThresholdAsTicks { get; set; }

        public long? RasterBreakEndThresholdAsTicks { get; set; }

        #endregion

        public AutoBookingCorrectionDto ToDto()
        {
            // Each booking origin and each working time boundary is converted first, so the parent
            // parts below can be left null when all their children are null.
            var onlineBookings = ToOffsetSettings(OnlineBookingsStartOffsetAsTicks, OnlineBookingsEndOffsetAsTicks);
            var terminalBookings = ToOffsetSettings(TerminalBookingsStartOffsetAsTicks, TerminalBookingsEndOffsetAsTicks);
            var start = ToWorkingTimePeriodSettings(WorkingTimePeriodStartPeriod, WorkingTimePeriodStartBeforeAsTicks, WorkingTimePeriodStartAfterAsTicks);
            var end = ToWorkingTimePeriodSettings(WorkingTimePeriodEndPeriod, WorkingTimePeriodEndBeforeAsTicks, WorkingTimePeriodEndAfterAsTicks);

            // Example: only TerminalBookingsEndOffsetAsTicks set gives ViaOffset with
            // OnlineBookings null and TerminalBookings holding EndOffset only, while
            // ViaWorkingTimePeriod and ViaRaster are null.
            return new AutoBookingCorrectionDto
            {
                ViaOffset = onlineBookings == null && terminalBookings == null
                    ? null
                    : new OffsetAutoBookingCorrectionSettingsDto { OnlineBookings = onlineBookings, TerminalBookings = terminalBookings },
                ViaWorkingTimePeriod = start == null && end == null
                    ? null
                    : new WorkingTimePeriodAutoBookingCorrectionSettingsDto { Start = start, End = end },
                ViaRaster = RasterIntervalInMinutes == null
                    ? null
                    : new RasterAutoBookingCorrectionSettingsDto
                    {
                        RasterIntervalInMinutes = RasterIntervalInMinutes.Value,
                        WorkingTimeStart = ToRasterSettings(RasterWorkingTimeStartThresholdAsTicks),
                        WorkingTimeEnd = ToRasterSettings(RasterWorkingTimeEndThresholdAsTicks),
                        BreakStart = ToRasterSettings(RasterBreakStartThresholdAsTicks),
                        BreakEnd = ToRasterSettings(RasterBreakEndThresholdAsTicks)
                    }
            };
        }

        /// <summary>
        /// The same settings for no contract yet, e.g. for a copy of the contract.
        /// </summary>
        public AutoBookingCorrectionSettingsOfContractEntity CloneWithoutAssignedContract()
        {
            // ContractId and Contract are not copied, so the clone can be attached to another
            // contract without taking over this row's key.
            return new AutoBookingCorrectionSettingsOfContractEntity
            {
                OnlineBookingsStartOffsetAsTicks = OnlineBookingsStartOffsetAsTicks,
                OnlineBookingsEndOffsetAsTicks = OnlineBookingsEndOffsetAsTicks,
                TerminalBookingsStartOffsetAsTicks = TerminalBookingsStartOffsetAsTicks,
                TerminalBookingsEndOffsetAsTicks = TerminalBookingsEndOffsetAsTicks,
                WorkingTimePeriodStartPeriod = WorkingTimePeriodStartPeriod,
                WorkingTimePeriodStartBeforeAsTicks = WorkingTimePeriodStartBeforeAsTicks,
                WorkingTimePeriodStartAfterAsTicks = WorkingTimePeriodStartAfterAsTicks,
                WorkingTimePeriodEndPeriod = WorkingTimePeriodEndPeriod,
                WorkingTimePeriodEndBeforeAsTicks = WorkingTimePeriodEndBeforeAsTicks,
                WorkingTimePeriodEndAfterAsTicks = WorkingTimePeriodEndAfterAsTicks,
                RasterIntervalInMinutes = RasterIntervalInMinutes,
                RasterWorkingTimeStartThresholdAsTicks = RasterWorkingTimeStartThresholdAsTicks,
                RasterWorkingTimeEndThresholdAsTicks = RasterWorkingTimeEndThresholdAsTicks,
                RasterBreakStartThresholdAsTicks = RasterBreakStartThresholdAsTicks,
                RasterBreakEndThresholdAsTicks = RasterBreakEndThresholdAsTicks
            };
        }

        private static OffsetAutoBookingCorrectionSettingsForBookingOriginDto ToOffsetSettings(long? startOffsetAsTicks, long? endOffsetAsTicks)
        {
            // Null only when both offsets are missing; if one is set, the other comes back as a
            // null TimeSpan inside the part.
            if (startOffsetAsTicks == null && endOffsetAsTicks == null)
            {
                return null;
            }

            return new OffsetAutoBookingCorrectionSettingsForBookingOriginDto
            {
                StartOffset = ToTimeSpan(startOffsetAsTicks),
                EndOffset = ToTimeSpan(endOffsetAsTicks)
            };
        }

        private static WorkingTimePeriodCorrectionSettingsForRelevantBookingDto ToWorkingTimePeriodSettings(WorkingTimePeriodForAutoBookingCorrectionType? workingTimePeriod, long? beforeAsTicks, long? afterAsTicks)
        {
            // Before and After are not read without a period, so the period column alone marks
            // whether this boundary is used.
            if (workingTimePeriod == null)
            {
                return null;
            }

            return new WorkingTimePeriodCorrectionSettingsForRelevantBookingDto
            {
                WorkingTimePeriod = workingTimePeriod.Value,
                Before = ToTimeSpan(beforeAsTicks),
                After = ToTimeSpan(afterAsTicks)
            };
        }

        private static RasterCorrectionSettingsForRelevantBookingDto ToRasterSettings(long? thresholdAsTicks)
        {
            // A missing threshold gives a null step rather than a zero threshold.
            return thresholdAsTicks == null ? null : new RasterCorrectionSettingsForRelevantBookingDto { Threshold = TimeSpan.FromTicks(thresholdAsTicks.Value) };
        }

        private static TimeSpan? ToTimeSpan(long? ticks)
        {
            return ticks == null ? (TimeSpan?)null : TimeSpan.FromTicks(ticks.Value);
        }
    }
}
