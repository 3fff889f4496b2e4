/*
 * Maps a row of the DailyShiftSchedule table: a named, coloured daily shift inside a shift
 * schedule. It has an optional official time frame and a required booking time frame. Times of day
 * are stored as tick counts in long columns. Unmapped Time properties convert between those counts
 * and Time values in both directions, so either form can be read or written.
 * ToCalculationDailyShiftScheduleDto copies the identifying fields, decodes the colour and builds
 * the booking frame from the two converted times for the calculation DTO.
 */
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Clock;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift
{
    [System.ComponentModel.DataAnnotations.Schema.Table("DailyShiftSchedule")]
    public class DailyShiftScheduleEntity
    {
        [System.ComponentModel.DataAnnotations.Key()]
        public long Id { get; set; }
        public Int64 Number { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string Name { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(2)]
        public string ShortName { get; set; }
        public Int32 Color { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("From")]
        [System.ComponentModel.DataAnnotations.Range(0, TimeSpan.TicksPerDay)]
        public Int64? StartOfOfficialTimeFrameAsLong { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("To")]
        [System.ComponentModel.DataAnnotations.Range(0, TimeSpan.TicksPerDay)]
        public Int64? EndOfOfficialTimeFrameAsLong { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("BookingFrom")]
        [System.ComponentModel.DataAnnotations.Range(0, TimeSpan.TicksPerDay)]
        public Int64 StartOfBookingTimeFrameAsLong { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("BookingTo")]
        [System.ComponentModel.DataAnnotations.Range(0, TimeSpan.TicksPerDay)]
        public Int64 EndOfBookingTimeFrameAsLong { get; set; }
        /// <summary>
        /// A null column reads as a null Time, and setting a null Time clears the column; the
        /// conversion runs only when a tick value exists.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Time? StartOfOfficialTimeFrame
        {
            get => StartOfOfficialTimeFrameAsLong?.ToTimeSpan().ToTime();
            set => StartOfOfficialTimeFrameAsLong = value?.Ticks;
        }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Time? EndOfOfficialTimeFrame
        {
            get => EndOfOfficialTimeFrameAsLong?.ToTimeSpan().ToTime();
            set => EndOfOfficialTimeFrameAsLong = value?.Ticks;
        }
        /// <summary>
        /// Unlike the official frame, the booking bounds are not nullable, so a column value of 0
        /// is converted like any other count rather than read as missing.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Time StartOfBookingTimeFrame
        {
            get => StartOfBookingTimeFrameAsLong.ToTimeSpan().ToTime();
            set => StartOfBookingTimeFrameAsLong = value.Ticks;
        }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Time EndOfBookingTimeFrame
        {
            get => EndOfBookingTimeFrameAsLong.ToTimeSpan().ToTime();
            set => EndOfBookingTimeFrameAsLong = value.Ticks;
        }
        public virtual DailyWorkScheduleOfShiftScheduleEntity DailyWorkSchedule { get; set; }
        public Int64? DailyWorkScheduleId { get; set; }
        public virtual ShiftScheduleEntity ShiftSchedule { get; set; }
        public Int64 ShiftScheduleId { get; set; }
        public virtual System.Collections.Generic.IList<ShiftSequenceItemEntity> ShiftSequenceItems { get; set; }

        public CalculationDailyShiftScheduleDto ToCalculationDailyShiftScheduleDto()
        {
            return new CalculationDailyShiftScheduleDto
            {
                Id = Id,
                Name = Name,
                Number = Number,
                ShortName = ShortName,
                Color = System.Drawing.Color.FromArgb(Color),
                ShiftScheduleId = ShiftScheduleId,
                DailyWorkScheduleId = DailyWorkScheduleId,
                BookingTimeFrame = new ClockTimeFrame(StartOfBookingTimeFrame, EndOfBookingTimeFrame)
            };
        }
    }
}
