namespace IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList
{
    public enum ValidityDetailType
    {
        ValidButNoContractIsAssigned = 1,
    }
}
