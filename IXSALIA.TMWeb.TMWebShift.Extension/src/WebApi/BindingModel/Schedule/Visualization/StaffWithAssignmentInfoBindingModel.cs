using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.Visualization
{
    /// <summary>
    /// A staff member assigned to a shift group on a date, with the shift schedule of their contract on
    /// that date.
    /// </summary>
    [DataContract]
    public class StaffWithAssignmentInfoBindingModel
    {
        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(ShiftScheduleIdViaContract))]
        public long? ShiftScheduleIdViaContract { get; set; }
    }
}
