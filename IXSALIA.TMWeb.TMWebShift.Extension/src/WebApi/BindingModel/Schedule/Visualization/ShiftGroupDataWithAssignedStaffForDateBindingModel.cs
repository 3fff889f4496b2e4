using System.Collections.Generic;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.Visualization
{
    /// <summary>
    /// The daily shift schedule of a shift group on one date and the staff assigned to the group on it.
    /// </summary>
    [DataContract]
    public class ShiftGroupDataWithAssignedStaffForDateBindingModel
    {
        [DataMember(Name = nameof(Date))]
        public GetDateBindingModel Date { get; set; }

        [DataMember(Name = nameof(DailyShiftScheduleId))]
        public long? DailyShiftScheduleId { get; set; }

        [DataMember(Name = nameof(AssignedStaff))]
        public IEnumerable<StaffWithAssignmentInfoBindingModel> AssignedStaff { get; set; }
    }
}
