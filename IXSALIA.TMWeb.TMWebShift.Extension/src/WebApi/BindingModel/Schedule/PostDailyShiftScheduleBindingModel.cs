/*
 * Converts a posted daily shift schedule into CreateDailyShiftScheduleDto. ToDto only creates the
 * target object. The protected ExportTo does the field mapping, so
 * PutDailyShiftScheduleBindingModel can fill its edit DTO with the same code.
 */
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// A daily shift schedule to create in a shift schedule.
    /// </summary>
    [DataContract]
    public class PostDailyShiftScheduleBindingModel
    {
        public CreateDailyShiftScheduleDto ToDto()
        {
            var dto = new CreateDailyShiftScheduleDto();
            ExportTo(dto);
            return dto;
        }

        /// <summary>
        /// Accepts any CreateDailyShiftScheduleDto, including EditDailyShiftScheduleDto, and never
        /// touches its Id, so an id the caller set beforehand survives.
        /// </summary>
        protected void ExportTo(CreateDailyShiftScheduleDto dto)
        {
            dto.Number = Number;
            dto.Name = Name;
            dto.ShortName = ShortName;
            dto.Color = Color;
            // An omitted time frame stays null. A frame sent with a missing start or end makes
            // ToClockTimeFrame throw, which aborts the whole conversion.
            dto.OfficialTimeFrame = OfficialTimeFrame?.ToClockTimeFrame();
            dto.BookingTimeFrame = BookingTimeFrame?.ToClockTimeFrame();
            dto.DailyWorkScheduleId = DailyWorkScheduleId;
        }

        [Required]
        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [Required]
        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(ShortName))]
        public string ShortName { get; set; }

        [DataMember(Name = nameof(Color))]
        public Color Color { get; set; }

        [DataMember(Name = nameof(OfficialTimeFrame))]
        public PostClockTimeFrameBindingModel OfficialTimeFrame { get; set; }

        [DataMember(Name = nameof(BookingTimeFrame))]
        public PostClockTimeFrameBindingModel BookingTimeFrame { get; set; }

        [DataMember(Name = nameof(DailyWorkScheduleId))]
        public long? DailyWorkScheduleId { get; set; }
    }
}
