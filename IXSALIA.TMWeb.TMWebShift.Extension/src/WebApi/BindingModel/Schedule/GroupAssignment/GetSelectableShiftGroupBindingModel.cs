using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.GroupAssignment
{
    /// <summary>
    /// A completely configured shift group that can be selected for an assignment.
    /// </summary>
    [DataContract]
    public class GetSelectableShiftGroupBindingModel : GetMinimumShiftGroupBindingModel
    {
        public GetSelectableShiftGroupBindingModel() { }

        public GetSelectableShiftGroupBindingModel(GetMinimumShiftGroupDto dto) : base(dto) { }
    }
}
