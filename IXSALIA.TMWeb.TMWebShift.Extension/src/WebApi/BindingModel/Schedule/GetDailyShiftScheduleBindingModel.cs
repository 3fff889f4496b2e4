/*
 * Extends the daily shift schedule overview model with its daily work schedule. The base
 * constructor fills the overview fields from the DTO before this constructor adds the work
 * schedule part.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.DailyShiftSchedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// A daily shift schedule of a shift schedule with its daily work schedule.
    /// </summary>
    [DataContract]
    public class GetDailyShiftScheduleBindingModel : GetDailyShiftScheduleOverviewBindingModel
    {
        public GetDailyShiftScheduleBindingModel() { }

        public GetDailyShiftScheduleBindingModel(DailyShiftScheduleDto dto) : base(dto)
        {
            // A daily shift schedule without a daily work schedule serializes this member as null
            // instead of an empty object.
            DailyWorkSchedule = dto.DailyWorkSchedule != null ? new GetDailyWorkScheduleOfShiftScheduleOverviewBindingModel(dto.DailyWorkSchedule) : null;
        }

        [DataMember(Name = nameof(DailyWorkSchedule))]
        public GetDailyWorkScheduleOfShiftScheduleOverviewBindingModel DailyWorkSchedule { get; set; }
    }
}
