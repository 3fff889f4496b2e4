namespace IXSALIA.TMWeb.TMWebModel.TimeAccount
{
    /// <summary>
    /// Defines what happened, when a time account should be opened at a specific date.
    /// </summary>
    public enum OpenTimeAccountForDateResultType
    {
        /// <summary>
        /// Numbering differs from the close result, so 2 here is not comparable with 2 there.
        /// </summary>
        Successful = 1,
        InternalError = 2
    }
}
