/*
 * Web API form of a contract that uses a shift schedule. The constructor copies the id, number,
 * name and description from a minimal contract DTO and checks the DTO for null first.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Contract;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.ContractAssignmentInfo
{
    /// <summary>
    /// A contract that uses a shift schedule.
    /// </summary>
    [DataContract]
    public class ContractAssignedToShiftScheduleBindingModel
    {
        public ContractAssignedToShiftScheduleBindingModel() { }

        public ContractAssignedToShiftScheduleBindingModel(MinimumContractDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            Number = dto.Number;
            Name = dto.Name;
            Description = dto.Description;
        }

        /// <summary>
        /// nameof keeps each serialized member name equal to its property name, so renaming a
        /// property also renames the field in the payload.
        /// </summary>
        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(Description))]
        public string Description { get; set; }
    }
}
