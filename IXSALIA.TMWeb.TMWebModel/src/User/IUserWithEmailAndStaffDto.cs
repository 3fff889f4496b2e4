using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebModel.User
{
    /// <summary>
    /// Defines a user with information about from where the e-mail address shall be determined.
    /// </summary>
    public interface IUserWithEmailAndStaffDto
    {
        string Email { get; set; }
        /// <summary>
        /// Decides whether Email or the email of Staff is used.
        /// </summary>
        UserEmailAddressSourceType EmailAddressSourceType { get; set; }
        StaffWithEmailDto Staff { get; set; }
        /// <summary>
        /// Nullable, because a user need not be linked to any staff.
        /// </summary>
        long? StaffId { get; }
    }
}
