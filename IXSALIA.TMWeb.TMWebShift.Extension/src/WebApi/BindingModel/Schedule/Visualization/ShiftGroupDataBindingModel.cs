using System.Collections.Generic;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.Visualization
{
    /// <summary>
    /// A shift group and its daily shift schedules date by date.
    /// </summary>
    [DataContract]
    public class ShiftGroupDataBindingModel
    {
        [DataMember(Name = nameof(ShiftGroup))]
        public GetShiftGroupBindingModel ShiftGroup { get; set; }

        [DataMember(Name = nameof(Dates))]
        public IEnumerable<ShiftGroupDataForDateBindingModel> Dates { get; set; }
    }
}
