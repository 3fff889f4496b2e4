using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.Visualization
{
    /// <summary>
    /// The daily shift schedule of a shift group on one date.
    /// </summary>
    [DataContract]
    public class ShiftGroupDataForDateBindingModel
    {
        [DataMember(Name = nameof(Date))]
        public GetDateBindingModel Date { get; set; }

        [DataMember(Name = nameof(DailyShiftScheduleId))]
        public long? DailyShiftScheduleId { get; set; }
    }
}
