namespace IXSALIA.TMWeb.TMWebModel.User.Role.Assignment
{
    /// <summary>
    /// Defines to which group of resources the access by a user is requested.
    ///
    /// Attention:
    /// If there are changed
    /// the code to continue using the right types stored in any
    /// TMWeb version below 0.3.13.101-12 have to be updated.
    /// </summary>
    public enum AccessToResourceRequestedType
    {
        /// <summary>
        /// These numbers are stored in assignments, so changing them breaks data that already
        /// exists.
        /// </summary>
        SingleStaff = 1,
        SingleStaffGroup = 2,
        AllStaff = 3
    }

    /// <summary>
    /// Defines which staff type the user is allowed to access.
    /// </summary>
    public enum StaffAccessRightType
    {
        /// <summary>
        /// The numbers here do not line up with AccessToResourceRequestedType; AllStaff is 1 here
        /// but 3 there.
        /// </summary>
        AllStaff = 1,
        OwnStaff = 2,
        StaffOfStaffGroups = 3
    }
}
