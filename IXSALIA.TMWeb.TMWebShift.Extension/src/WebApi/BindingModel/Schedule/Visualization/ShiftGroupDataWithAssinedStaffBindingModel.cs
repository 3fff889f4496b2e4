using System.Collections.Generic;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.Visualization
{
    /// <summary>
    /// A shift group, its daily shift schedules and its assigned staff date by date.
    /// </summary>
    [DataContract]
    public class ShiftGroupDataWithAssinedStaffBindingModel
    {
        [DataMember(Name = nameof(ShiftGroup))]
        public GetShiftGroupBindingModel ShiftGroup { get; set; }

        [DataMember(Name = nameof(Dates))]
        public IEnumerable<ShiftGroupDataWithAssignedStaffForDateBindingModel> Dates { get; set; }
    }
}
