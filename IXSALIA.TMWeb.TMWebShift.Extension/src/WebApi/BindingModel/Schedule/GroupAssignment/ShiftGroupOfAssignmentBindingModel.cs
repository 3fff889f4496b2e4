/*
 * Copies the id, number and name of the shift group referenced by an assignment into a
 * serializable object. GetShiftGroupAssignmentBindingModel builds it only when the assignment has
 * a group.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.GroupAssignment
{
    /// <summary>
    /// The shift group of a shift group assignment.
    /// </summary>
    [DataContract]
    public class ShiftGroupOfAssignmentBindingModel
    {
        /// <summary>
        /// Kept because declaring the DTO constructor removes the implicit parameterless one.
        /// </summary>
        public ShiftGroupOfAssignmentBindingModel() { }

        public ShiftGroupOfAssignmentBindingModel(ShiftGroupOfAssignmentDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            Number = dto.Number;
            Name = dto.Name;
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }
    }
}
