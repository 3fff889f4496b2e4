using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// A shift group of a shift schedule.
    /// </summary>
    [DataContract]
    public class GetShiftGroupBindingModel : GetMinimumShiftGroupBindingModel
    {
        public GetShiftGroupBindingModel() { }

        public GetShiftGroupBindingModel(GetShiftGroupDto dto) : base(dto) { }
    }
}
