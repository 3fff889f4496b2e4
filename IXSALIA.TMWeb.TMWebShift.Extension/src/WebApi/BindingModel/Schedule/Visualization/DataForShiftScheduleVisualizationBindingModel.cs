using System.Collections.Generic;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.Visualization
{
    /// <summary>
    /// The daily shift schedules of the groups of a shift schedule over a range of dates.
    /// </summary>
    [DataContract]
    public class DataForShiftScheduleVisualizationBindingModel
    {
        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }

        [DataMember(Name = nameof(Dates))]
        public GetDateFrameBindingModel Dates { get; set; }

        [DataMember(Name = nameof(DailyShiftSchedules))]
        public IEnumerable<GetDailyShiftScheduleBindingModel> DailyShiftSchedules { get; set; }

        [DataMember(Name = nameof(ShiftGroups))]
        public IEnumerable<ShiftGroupDataBindingModel> ShiftGroups { get; set; }
    }
}
