namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.User;
    using IXSALIA.TMWeb.TMWebModel.User.UserRight;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides a method to check access rights for features on given user and staff resources.
    ///</summary>
    public interface IFeatureCore
    {
        /// <summary>
        /// Gets the actual usable features and user needed staff resources for a user asynchronously.
        ///</summary>
        /// <param name="userId">ID of the requesting user.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserRightsWithAccessableStaffResources> GetUsableFeaturesAsync(
            long userId, 
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Provides the wrong configurations of the specified user.
        ///</summary>
        /// <param name="user">User to check for wrong configurations.</param>
        UserRightConfigurationProblems GetUserRightConfigurationProblems(DetailedUserDto user);
    }
}
