namespace IXSALIA.TMWeb.TMWebModel.ChangeHistory.ChangeContext
{
    /// <summary>
    /// The user and the reason that the change history entries of the current changes get.
    /// </summary>
    public class CurrentChangeContextDto
    {
        public CurrentChangeContextDto()
        {
        }

        public CurrentChangeContextDto(CurrentChangeContextDto currentChangeContext)
        {
            UserId = currentChangeContext.UserId;
            ReasonOfChange = currentChangeContext.ReasonOfChange;
        }

        public long UserId { get; set; }

        public string ReasonOfChange { get; set; }
    }
}
