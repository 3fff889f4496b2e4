namespace IXSALIA.TMWeb.TMWebModel.User
{
    /// <summary>
    /// Defines where the email addresses shall be taken from.
    /// </summary>
    public enum UserEmailAddressSourceType
    {
        /// <summary>
        /// The second value needs a linked staff, or no address is found.
        /// </summary>
        EmailAddressOfUser = 1,
        EmailAddressOfAssignedStaffOfUser = 2
    }
}
