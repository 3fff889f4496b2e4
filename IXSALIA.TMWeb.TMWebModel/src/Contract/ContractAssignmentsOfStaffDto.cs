using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    /// <summary>
    /// The contract assignments of one staff member, ordered by their start. Each assignment lasts
    /// until the day before the next one starts.
    /// </summary>
    public class ContractAssignmentsOfStaffDto : IEnumerable<ContractAssignmentDto>
    {
        public ContractAssignmentsOfStaffDto(long staffId)
            : this(staffId, Enumerable.Empty<ContractAssignmentDto>())
        {
        }

        public ContractAssignmentsOfStaffDto(long staffId, IEnumerable<ContractAssignmentDto> contractAssignments)
        {
            CheckUtils.EnsureNotNull(contractAssignments);

            StaffId = staffId;
            ContractAssignments = contractAssignments.OrderBy(x => x.StartOfAssignment).ToList();
        }

        public long StaffId { get; }

        public IEnumerable<ContractAssignmentDto> ContractAssignments { get; private set; }

        public bool IsAnyContractAssigned => ContractAssignments.Any(x => x.ContractId.HasValue);

        /// <summary>
        /// The start of the first assignment with a contract; null if there is none.
        /// </summary>
        public Date? DateOfFirstContractAssignment => ContractAssignments.Where(x => x.ContractId.HasValue).Select(x => (Date?)x.StartOfAssignment).FirstOrDefault();

        /// <summary>
        /// Builds the assignments from the stored ones, each ending the day before the next one starts.
        /// </summary>
        public static ContractAssignmentsOfStaffDto GenerateContractAssignmentsOfStaffDto(long staffId, IEnumerable<ContractAssignmentDataDto> contractAssignments)
        {
            CheckUtils.EnsureNotNull(contractAssignments);

            IList<ContractAssignmentDataDto> sortedContractAssignments = contractAssignments.OrderBy(x => x.StartOfAssignment).ToList();
            IList<ContractAssignmentDto> result = new List<ContractAssignmentDto>();
            for (int index = 0; index < sortedContractAssignments.Count; index++)
            {
                ContractAssignmentDataDto contractAssignment = sortedContractAssignments[index];
                var contractAssignmentDto = new ContractAssignmentDto
                {
                    Id = contractAssignment.Id,
                    Staff = contractAssignment.Staff,
                    Contract = contractAssignment.Contract,
                    ContractId = contractAssignment.ContractId,
                    StartOfAssignment = contractAssignment.StartOfAssignment
                };

                if (index + 1 < sortedContractAssignments.Count)
                {
                    contractAssignmentDto.LastDayOfAssignment = sortedContractAssignments[index + 1].StartOfAssignment.ReduceDay();
                }

                result.Add(contractAssignmentDto);
            }

            return new ContractAssignmentsOfStaffDto(staffId, result);
        }

        /// <summary>
        /// Keeps only the assignments that cover any day of the given range.
        /// </summary>
        public void FilterForRelevantInterval(IDateFrame rangeOfWorkingDays)
        {
            CheckUtils.EnsureNotNull(rangeOfWorkingDays);

            ContractAssignments = GetContractAssignmentsBetween(rangeOfWorkingDays.FirstDate, rangeOfWorkingDays.LastDate).ToList();
        }

        /// <summary>
        /// The contract assigned on the given date; null if no assignment covers it or the
        /// assignment has no contract.
        /// </summary>
        public ContractDto GetContract(Date date)
        {
            return ContractAssignments.LastOrDefault(x => x.StartOfAssignment <= date && x.LastDayOfAssignment >= date)?.Contract;
        }

        /// <summary>
        /// The assignments covering any day from amountOfDays before to amountOfDays after the date.
        /// </summary>
        public IEnumerable<ContractAssignmentDto> GetContractAssignmentsAroundDate(Date date, int amountOfDays)
        {
            return GetContractAssignmentsBetween(date.ReduceDay(amountOfDays), date.AddDays(amountOfDays));
        }

        /// <summary>
        /// The assignments with a contract that start on or before the key date.
        /// </summary>
        public IEnumerable<ContractAssignmentDto> GetContractAssignmentsUntilKeyDate(Date keyDate)
        {
            return ContractAssignments.Where(x => x.ContractId.HasValue && x.StartOfAssignment <= keyDate).ToList();
        }

        /// <summary>
        /// True if the contract is assigned on any day of the range; false for no range.
        /// </summary>
        public bool IsContractInRangeOfDaysAssigned(long contractId, IDateFrame rangeOfDays)
        {
            if (rangeOfDays == null)
            {
                return false;
            }

            return GetContractAssignmentsBetween(rangeOfDays.FirstDate, rangeOfDays.LastDate).Any(x => x.ContractId == contractId);
        }

        public IEnumerator<ContractAssignmentDto> GetEnumerator()
        {
            return ContractAssignments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<ContractAssignmentDto> GetContractAssignmentsBetween(Date firstDay, Date lastDay)
        {
            return ContractAssignments.Where(x => x.StartOfAssignment <= lastDay && x.LastDayOfAssignment >= firstDay);
        }
    }
}
