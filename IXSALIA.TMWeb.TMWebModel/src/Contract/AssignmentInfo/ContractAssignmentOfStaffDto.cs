using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Contract.AssignmentInfo
{
    /// <summary>
    /// One period a staff member is assigned to a contract; EndOfAssignment is null for an open end.
    /// </summary>
    public class ContractAssignmentOfStaffDto
    {
        public ContractAssignmentOfStaffDto()
        {
        }

        public Date StartOfAssignment { get; set; }

        public Date? EndOfAssignment { get; set; }

        public bool ContainsTargetDate(Date targetDate)
        {
            return StartOfAssignment <= targetDate && (!EndOfAssignment.HasValue || EndOfAssignment.Value >= targetDate);
        }
    }
}
