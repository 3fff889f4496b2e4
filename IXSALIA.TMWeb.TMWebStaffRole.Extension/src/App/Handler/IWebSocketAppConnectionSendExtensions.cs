/*
 * Extension methods that let a handler push updates to one app connection. Each one wraps domain
 * data into an app model, puts that model into the matching app message DTO and awaits
 * SendAppMessageAsync on the connection. The first five check their arguments with
 * CheckUtils.EnsureNotNull before building anything, so a null argument never reaches the
 * connection. The last two take an app model the caller has already built and wrap it as given. No
 * method keeps state, so they can be called in any order.
 */
using System;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message.UpdatedEntities;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Handler
{
    public static class IWebSocketAppConnectionSendExtensions
    {
        public static async Task SendApiInformationAppMessageAsync(this Websocket.IWebSocketAppConnection webSocketAppConnection, Version appApiVersion)
        {
            CheckUtils.EnsureNotNull(webSocketAppConnection, appApiVersion);

            await webSocketAppConnection.SendAppMessageAsync(new ApiInformationAppMessageDto()
            {
                ApiVersion = appApiVersion.ToString(2)
            });
        }

        public static async Task SendUpdatedUserAppMessageAsync(this Websocket.IWebSocketAppConnection webSocketAppConnection, UserDto user)
        {
            CheckUtils.EnsureNotNull(webSocketAppConnection, user);

            await webSocketAppConnection.SendAppMessageAsync(new UpdatedUserAppMessageDto(new UpdatedUserAppModel(user)));
        }

        public static async Task SendUpdatedStaffAppMessageAsync(this Websocket.IWebSocketAppConnection webSocketAppConnection, StaffDto? staff = null)
        {
            // Only the connection is checked, because a null staff is allowed and yields a message
            // whose model is null.
            CheckUtils.EnsureNotNull(webSocketAppConnection);

            await webSocketAppConnection.SendAppMessageAsync(new UpdatedStaffAppMessageDto(staff != null ? new UpdatedStaffAppModel(staff) : null));
        }

        public static async Task SendUpdatedStaffLeaveInformationAsync(this Websocket.IWebSocketAppConnection webSocketAppConnection, StaffLeaveInformationDto staffLeaveInformation)
        {
            CheckUtils.EnsureNotNull(webSocketAppConnection, staffLeaveInformation);

            // The leave information is turned into its app model first, then wrapped in the
            // message that is sent.
            UpdatedStaffLeaveInformationAppModel updatedStaffLeaveInformationAppModel = new UpdatedStaffLeaveInformationAppModel(staffLeaveInformation);
            await webSocketAppConnection.SendAppMessageAsync(new UpdatedStaffLeaveInformationAppMessageDto(updatedStaffLeaveInformationAppModel));
        }

        public static async Task SendUpdatedTimeAccountOverviewForCurrentMonthAsync(this Websocket.IWebSocketAppConnection webSocketAppConnection, MonthDefinitionDto currentMonthDefinition, TimeBalanceForRangeOfDaysDto timeAccountInformation)
        {
            CheckUtils.EnsureNotNull(webSocketAppConnection, currentMonthDefinition, timeAccountInformation);

            UpdatedTimeAccountOverviewForCurrentMonthAppModel updatedTimeAccountInformationAppModel = new UpdatedTimeAccountOverviewForCurrentMonthAppModel(currentMonthDefinition, timeAccountInformation);
            await webSocketAppConnection.SendAppMessageAsync(new UpdatedTimeAccountInformationAppMessageDto(updatedTimeAccountInformationAppModel));
        }

        /// <summary>
        /// Takes a ready app model and wraps it directly, without the null checks the other methods
        /// perform.
        /// </summary>
        public static async Task SendUpdatedLastWorkingTimes(this Websocket.IWebSocketAppConnection webSocketAppConnection, UpdatedLastWorkingTimesAppModel appModel)
        {
            await webSocketAppConnection.SendAppMessageAsync(new UpdatedLastWorkingTimesAppMessageDto(appModel));
        }

        /// <summary>
        /// Same pattern as the last working times message, here for the last total times model.
        /// </summary>
        public static async Task SendUpdatedLastTotalTimes(this Websocket.IWebSocketAppConnection webSocketAppConnection, UpdatedLastTotalTimesAppModel appModel)
        {
            await webSocketAppConnection.SendAppMessageAsync(new UpdatedLastTotalTimesAppMessageDto(appModel));
        }
    }
}
