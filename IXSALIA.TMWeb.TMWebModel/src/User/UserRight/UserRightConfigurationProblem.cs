namespace IXSALIA.TMWeb.TMWebModel.User.UserRight
{
    /// <summary>
    /// Defines the problems that may occur due to configuration mistakes regarding user rights.
    /// </summary>
    public enum UserRightConfigurationProblem
    {
        /// <summary>
        /// Fits rights that act on the user's own staff while no staff is linked.
        /// </summary>
        NoLinkedStaff = 1
    }
}
