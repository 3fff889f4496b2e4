namespace IXSALIA.TMWeb.TMWebException.Authorization
{
    using System;

    /// <summary>
    /// Exception indicating that a user has no right to administrate ressources of other users.
    /// </summary>
    public class UserIsNotAuthorizedToAdministrateOtherResourcesException : TMWebBaseException
    {
        /// <summary>
        /// Carries only its error type; neither the user nor the resource is reported.
        /// </summary>
        public UserIsNotAuthorizedToAdministrateOtherResourcesException()
            : base(ExceptionType.UserIsNotAuthorizedToAdministrateOtherResourcesException)
        {
        }
    }
}
