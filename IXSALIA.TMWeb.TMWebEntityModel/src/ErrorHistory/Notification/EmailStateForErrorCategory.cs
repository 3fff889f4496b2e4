using IXSALIA.TMWeb.TMWebModel.ErrorHistory;

namespace IXSALIA.TMWeb.TMWebEntityModel.ErrorHistory.Notification
{
    /// <summary>
    /// Whether a user has been sent an e-mail for an error category since it was last reset.
    /// </summary>
    public class EmailStateForErrorCategory
    {
        public long Id { get; set; }

        public ErrorCategoryOfErrorHistoryType Category { get; set; }

        public bool IsEmailSent { get; set; }
    }
}
