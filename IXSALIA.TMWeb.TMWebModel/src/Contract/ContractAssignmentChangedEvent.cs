namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    /// <summary>
    /// Event that is raised when a contract assignment is changed.
    /// </summary>
    public class ContractAssignmentChangedEvent : DtoChangedEvent<ContractAssignmentDataDto>
    {
        public ContractAssignmentChangedEvent(ChangedEventType changedEvent, ContractAssignmentDataDto contractAssignment)
            : base(changedEvent, contractAssignment)
        {
        }
    }
}
