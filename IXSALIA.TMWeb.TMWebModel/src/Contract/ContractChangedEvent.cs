namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    /// <summary>
    /// Event that is raised when a contract is changed.
    /// </summary>
    public class ContractChangedEvent : DtoChangedEvent<ContractDto>
    {
        public ContractChangedEvent(ChangedEventType changedEvent, ContractDto contract)
            : base(changedEvent, contract)
        {
        }
    }
}
