/*
 * Checks whether a user may receive a given app message by mapping the message type to a required
 * feature and asking the feature handler resolved from the dependency resolver.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Handler
{
    /// <summary>
    /// Decides whether a user may receive an app message: every app message needs the feature to
    /// use the app.
    /// </summary>
    public static class AppMessageFeatureVerifying
    {
        public static async Task<bool> HasUserRequiredFeatureForAppMessageAsync(long userId, AppMessageType appMessageType, IDependencyResolver dependencyResolver, CancellationToken cancellationToken = default)
        {
            var featureHandler = dependencyResolver.Resolve<IFeatureHandler>();

            // The feature is chosen while the call's arguments are built, so an unsupported type
            // throws before the handler is queried.
            return await featureHandler.CanUserUseFeatureAsync(userId, GetRequiredFeature(appMessageType), null, cancellationToken);
        }

        /// <summary>
        /// Every listed message type needs the same feature for using the app. A type not listed
        /// throws NotSupportedException, so a new message type must be added here before
        /// HasUserRequiredFeatureForAppMessageAsync can check it.
        /// </summary>
        private static FeatureTypeWebApi GetRequiredFeature(AppMessageType appMessageType)
        {
            switch (appMessageType)
            {
                case AppMessageType.ApiInformation:
                case AppMessageType.UpdatedStaffLeaveInformation:
                case AppMessageType.UpdatedStaff:
                case AppMessageType.UpdatedUser:
                case AppMessageType.UpdatedTimeAccountInformation:
                case AppMessageType.UpdatedLastWorkingTimes:
                case AppMessageType.UpdatedLastTotalTimes:
                    return FeatureTypeWebApi.StaffAppOrdersTimeBookingViaApp;

                default:
                    throw new NotSupportedException();
            }
        }
    }
}
