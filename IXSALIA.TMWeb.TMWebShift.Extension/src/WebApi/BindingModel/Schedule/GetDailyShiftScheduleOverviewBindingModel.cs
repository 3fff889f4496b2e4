/*
 * Maps a daily shift schedule DTO into a flat, serializable row for list views. The DTO
 * constructor copies the scalar fields directly. It wraps the two optional clock time frames in
 * GetClockTimeFrameBindingModel instances and reduces the linked daily work schedule to its id and
 * name. The parameterless constructor leaves every property at its default.
 */
using System.Drawing;
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// A daily shift schedule of a shift schedule as a row of its list.
    /// </summary>
    [DataContract]
    public class GetDailyShiftScheduleOverviewBindingModel
    {
        public GetDailyShiftScheduleOverviewBindingModel() { }

        public GetDailyShiftScheduleOverviewBindingModel(DailyShiftScheduleDto dto)
        {
            // The DTO is checked first because every following line reads from it.
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            ShiftScheduleId = dto.ShiftScheduleId;
            Number = dto.Number;
            Name = dto.Name;
            ShortName = dto.ShortName;
            Color = dto.Color;
            // Each time frame is converted only when present, so a DTO without an official or
            // booking frame yields null here rather than an empty frame object.
            OfficialTimeFrame = dto.OfficialTimeFrame != null ? new GetClockTimeFrameBindingModel(dto.OfficialTimeFrame) : null;
            BookingTimeFrame = dto.BookingTimeFrame != null ? new GetClockTimeFrameBindingModel(dto.BookingTimeFrame) : null;
            DailyWorkScheduleId = dto.DailyWorkScheduleId;
            // The name comes from the navigation object, not from DailyWorkScheduleId. A DTO with
            // the id set but DailyWorkSchedule not loaded therefore gives a row with an id and a
            // null name.
            DailyWorkScheduleName = dto.DailyWorkSchedule?.Name;
            IsCompletelyConfigured = dto.IsCompletelyConfigured;
        }

        /// <summary>
        /// Name is taken with nameof, so the serialized member name always equals the property
        /// name, and renaming the property renames its field in the contract.
        /// </summary>
        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }

        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(ShortName))]
        public string ShortName { get; set; }

        [DataMember(Name = nameof(Color))]
        public Color Color { get; set; }

        [DataMember(Name = nameof(OfficialTimeFrame))]
        public GetClockTimeFrameBindingModel OfficialTimeFrame { get; set; }

        [DataMember(Name = nameof(BookingTimeFrame))]
        public GetClockTimeFrameBindingModel BookingTimeFrame { get; set; }

        [DataMember(Name = nameof(DailyWorkScheduleId))]
        public long? DailyWorkScheduleId { get; set; }

        [DataMember(Name = nameof(DailyWorkScheduleName))]
        public string DailyWorkScheduleName { get; set; }

        [DataMember(Name = nameof(IsCompletelyConfigured))]
        public bool IsCompletelyConfigured { get; set; }
    }
}
