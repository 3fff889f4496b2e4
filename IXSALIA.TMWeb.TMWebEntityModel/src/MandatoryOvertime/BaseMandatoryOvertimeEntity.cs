/*
 * Holds the shared date range, daily time window, impact and non-working-day flag for mandatory
 * overtime entities. Each time is stored as a tick count in its StartTime or EndTime column and
 * exposed through an unmapped Time property that converts on every get and set.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebEntityModel.MandatoryOvertime
{
    public abstract class BaseMandatoryOvertimeEntity
    {
        public DateTime FirstWorkingDay { get; set; }

        public DateTime LastWorkingDay { get; set; }

        [Column("StartTime")]
        public long StartTimeAsTicks { get; set; }

        /// <summary>
        /// Unmapped, so only the tick column is stored and nothing is cached here.
        /// </summary>
        [NotMapped]
        public Time StartTime
        {
            get => TimeUtils.ToTime(StartTimeAsTicks);
            set => StartTimeAsTicks = value.Ticks;
        }

        [Column("EndTime")]
        public long EndTimeAsTicks { get; set; }

        [NotMapped]
        public Time EndTime
        {
            get => TimeUtils.ToTime(EndTimeAsTicks);
            set => EndTimeAsTicks = value.Ticks;
        }

        public MandatoryOvertimeImpactType Impact { get; set; }

        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }
    }
}
