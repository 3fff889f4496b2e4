/*
 * Error history categories numbered 3 to 6; the values 1 and 2 name no member.
 */
namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory
{
    public enum ErrorCategoryOfErrorHistoryType
    {
        CyclicClosingOfTimeAccounts = 3,

        IncomingSync = 4,

        OutgoingSync = 5,

        GeneralSync = 6,
    }
}
