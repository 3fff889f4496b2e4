/*
 * Flattens a shift group assignment DTO for output. The nested staff object becomes four top-level
 * fields, and the group becomes a ShiftGroupOfAssignmentBindingModel when present. The start date
 * is always wrapped in a GetDateBindingModel, so it is never null here.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.GroupAssignment
{
    /// <summary>
    /// The assignment of a staff member to a shift group from a start date on; without shift group the
    /// staff member is unassigned from then on.
    /// </summary>
    [DataContract]
    public class GetShiftGroupAssignmentBindingModel
    {
        public GetShiftGroupAssignmentBindingModel() { }

        public GetShiftGroupAssignmentBindingModel(GetShiftGroupAssignmentDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            // Without a staff object the numeric fields fall back to 0 and the names to null, and
            // a row is still produced. For example, Staff null gives StaffId 0, StaffNumber 0,
            // Forename null and Surname null.
            StaffId = dto.Staff?.Id ?? 0;
            StaffNumber = dto.Staff?.StaffNumber ?? 0;
            Forename = dto.Staff?.Forename;
            Surname = dto.Staff?.Surname;
            // A null group stays null, which is the form an unassignment takes in the output.
            ShiftGroup = dto.ShiftGroup != null ? new ShiftGroupOfAssignmentBindingModel(dto.ShiftGroup) : null;
            StartOfAssignment = new GetDateBindingModel(dto.StartOfAssignment);
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(StaffId))]
        public long StaffId { get; set; }

        [DataMember(Name = nameof(StaffNumber))]
        public long StaffNumber { get; set; }

        [DataMember(Name = nameof(Forename))]
        public string Forename { get; set; }

        [DataMember(Name = nameof(Surname))]
        public string Surname { get; set; }

        [DataMember(Name = nameof(ShiftGroup))]
        public ShiftGroupOfAssignmentBindingModel ShiftGroup { get; set; }

        [DataMember(Name = nameof(StartOfAssignment))]
        public GetDateBindingModel StartOfAssignment { get; set; }
    }
}
