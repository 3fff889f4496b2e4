/*
 * Turns the staff entries of a shift schedule assignment info DTO into Web API models, one model
 * per entry. Each model pairs a staff member with the contract through which they use the schedule
 * and with the assigned period. Parse builds the instances, and each property serializes under its
 * own name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.AssignmentInfo;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.ContractAssignmentInfo
{
    /// <summary>
    /// A staff member whose contract uses a shift schedule, with the contract and the period of its
    /// assignment.
    /// </summary>
    [DataContract]
    public class StaffAssignedToShiftScheduleViaContractBindingModel
    {
        /// <summary>
        /// The result is built by ToList, so enumerating it twice does not run the mapping again. A
        /// DTO with two entries gives two models in the same order.
        /// </summary>
        public static IEnumerable<StaffAssignedToShiftScheduleViaContractBindingModel> Parse(ShiftScheduleAssignmentInfoDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // A null AssignedStaff yields an empty list instead of failing. An entry with no
            // AssignedTo gets a null end date, while AssignedFrom is wrapped for every entry.
            return (dto.AssignedStaff ?? Enumerable.Empty<ShiftScheduleAssignmentInfoStaffEntryDto>())
                .Select(entry => new StaffAssignedToShiftScheduleViaContractBindingModel
                {
                    StaffId = entry.StaffId,
                    StaffNumber = entry.StaffNumber,
                    Forename = entry.Forename,
                    Surname = entry.Surname,
                    ContractId = entry.ContractId,
                    ContractNumber = entry.ContractNumber,
                    ContractName = entry.ContractName,
                    AssignedFrom = new GetDateBindingModel(entry.AssignedFrom),
                    AssignedTo = entry.AssignedTo.HasValue ? new GetDateBindingModel(entry.AssignedTo.Value) : null
                })
                .ToList();
        }

        [DataMember(Name = nameof(StaffId))]
        public long StaffId { get; set; }

        [DataMember(Name = nameof(StaffNumber))]
        public long StaffNumber { get; set; }

        [DataMember(Name = nameof(Forename))]
        public string Forename { get; set; }

        [DataMember(Name = nameof(Surname))]
        public string Surname { get; set; }

        [DataMember(Name = nameof(ContractId))]
        public long ContractId { get; set; }

        [DataMember(Name = nameof(ContractNumber))]
        public long ContractNumber { get; set; }

        [DataMember(Name = nameof(ContractName))]
        public string ContractName { get; set; }

        [DataMember(Name = nameof(AssignedFrom))]
        public GetDateBindingModel AssignedFrom { get; set; }

        /// <summary>
        /// Null when the assignment has no end date, as Parse sets it.
        /// </summary>
        [DataMember(Name = nameof(AssignedTo))]
        public GetDateBindingModel AssignedTo { get; set; }
    }
}
