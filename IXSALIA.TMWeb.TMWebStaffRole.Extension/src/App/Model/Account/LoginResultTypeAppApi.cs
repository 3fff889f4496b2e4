using IXSALIA.Library.Utils.Security;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.Account
{
    /// <summary>
    /// The possible results of a login attempt
    /// </summary>
    public enum LoginResultTypeAppApi
    {
        /// <summary>
        /// The user was correctly authenticated.
        /// </summary>
        [FunctionDescribableEnum(Description = "Login successful")]
        Successful = 1,
        /// <summary>
        /// The user was not authenticated because the credentials were wrong.
        /// </summary>
        [FunctionDescribableEnum(Description = "Invalid credentials")]
        InvalidCredentials = 2,
        /// <summary>
        /// The user was not authenticated, because the user is not allowed to use the app.
        /// </summary>
        [FunctionDescribableEnum(Description = "User is not allowed to use the app")]
        UserIsNotAllowedToUseApp = 3,
        /// <summary>
        /// The user was not authenticated, because of a license issue.
        /// </summary>
        [FunctionDescribableEnum(Description = "License issue")]
        LicenseIssue = 4,
        /// <summary>
        /// The user is not authenticated because the app API is not activated.
        /// </summary>
        [FunctionDescribableEnum(Description = "App API is not activated")]
        AppApiIsNotActivated = 5,
    }
}
