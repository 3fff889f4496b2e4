namespace IXSALIA.TMWeb.TMWebModel.User.Role.Template
{
    /// <summary>
    /// Defines the predefined roles that are provided by TMWeb.
    /// </summary>
    public enum RoleTemplateType
    {
        /// <summary>
        /// Numbers identify predefined roles and must stay stable.
        /// </summary>
        StaffOfficer = 1,
        StaffLeader = 2,
        Staff = 3,
        InformedStaff = 4,
        BookingStaff = 5,
        SpecialStaffOfficer = 6
    }
}
