/*
 * Keeps a registry of open app web socket connections grouped by user id and pushes update
 * messages to every connection of a user. A connection is added under a semaphore and then sent an
 * initial series of messages, while removal drops it from its user's collection under the same
 * semaphore. Each public send method takes a snapshot of the user's connections, returns early if
 * there is none or the user lacks the feature for that message type, loads or builds the payload
 * through resolved core services, and sends it to each connection, logging per-connection
 * failures. Staff-based methods first map the staff id to a user id, which is skipped entirely
 * while no client is connected.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.TimeBooking.Pair;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model.UpdatedEntities;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.Core.App;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Handler;

public class AppCommunicationHandler : IDisposable
{
    private static readonly ILogger logger = LoggingFactory.CreateLogger<AppCommunicationHandler>();

    /// <summary>
    /// Number of days before the current working day that the last working times message also
    /// covers, giving eight days in total.
    /// </summary>
    public const int AmountOfAdditionalIncludedWorkingDaysForLastWorkingHoursInformation = 7;

    /// <summary>
    /// Allows one holder at a time and serializes adding and removing connections, including the
    /// whole initialization of a newly added connection.
    /// </summary>
    private readonly SemaphoreSlim webSocketConnectionsOfUsersSemaphore = new(1, 1);

    /// <summary>
    /// Maps user id to that user's connections; a user may hold several at once. Entries are
    /// created on first add and are not deleted on remove, so a user's collection can be empty.
    /// </summary>
    private readonly ConcurrentDictionary<long, ICollection<IWebSocketAppConnection>> webSocketConnectionsOfUsers;

    public AppCommunicationHandler()
    {
        webSocketConnectionsOfUsers = new ConcurrentDictionary<long, ICollection<IWebSocketAppConnection>>();
    }

    /// <summary>
    /// True as soon as any user id has an entry, even if every collection under it has since become
    /// empty.
    /// </summary>
    public bool IsAnyClientConnected => !webSocketConnectionsOfUsers.IsEmpty;

    /// <summary>
    /// The connection is registered before initialization so that the broadcast sends inside
    /// initialization also reach it. If initialization throws, the connection stays registered and
    /// the semaphore is still released.
    /// </summary>
    public async Task AddWebSocketAppConnectionAsync(IWebSocketAppConnection webSocketAppConnection,
        CancellationToken cancellationToken = default)
    {
        await webSocketConnectionsOfUsersSemaphore.WaitAsync(cancellationToken);
        try
        {
            // Get-or-add runs under the semaphore, so two concurrent adds for the same user cannot
            // each create a separate collection.
            if (!webSocketConnectionsOfUsers.TryGetValue(webSocketAppConnection.UserId, out var webSocketConnections))
            {
                webSocketConnections = new SynchronizedCollection<IWebSocketAppConnection>();
                webSocketConnectionsOfUsers[webSocketAppConnection.UserId] = webSocketConnections;
            }

            webSocketConnections.Add(webSocketAppConnection);
            logger.Info($"opened app web socket connection: {webSocketAppConnection}");
            // Awaited while the semaphore is held, so other adds and removes wait until every
            // initial message has been sent.
            await InitWebSocketAppConnectionAsync(webSocketAppConnection, cancellationToken);
        }
        finally
        {
            webSocketConnectionsOfUsersSemaphore.Release();
        }
    }

    /// <summary>
    /// Uses the blocking Wait, so the calling thread blocks while an add and its initialization are
    /// in progress.
    /// </summary>
    public void RemoveWebSocketAppConnection(IWebSocketAppConnection webSocketAppConnection,
        CancellationToken cancellationToken = default)
    {
        webSocketConnectionsOfUsersSemaphore.Wait(cancellationToken);
        try
        {
            // A missing user entry or a connection not in the collection is only logged as a
            // warning; the close is logged either way.
            if (!webSocketConnectionsOfUsers.TryGetValue(webSocketAppConnection.UserId, out var webSocketConnections) ||
                !webSocketConnections.Remove(webSocketAppConnection))
                logger.Warn($"could not delete web socket connection: {webSocketAppConnection}");
            logger.Info($"closed app web socket connection: {webSocketAppConnection}");
        }
        finally
        {
            webSocketConnectionsOfUsersSemaphore.Release();
        }
    }

    /// <summary>
    /// Reports whether an entry exists, which stays true after all of that user's connections are
    /// removed.
    /// </summary>
    public bool IsUserConnected(long userId)
    {
        return webSocketConnectionsOfUsers.ContainsKey(userId);
    }

    /// <summary>
    /// Returns null without resolving the user id when no client is connected, so updates for staff
    /// without app clients cost no staff core call.
    /// </summary>
    private async Task<IEnumerable<IWebSocketAppConnection>?> GetWebSocketAppConnectionsOfStaffAsync(long staffId,
        IDependencyResolver dependencyResolver, CancellationToken cancellationToken = default)
    {
        if (!IsAnyClientConnected)
        {
            return null;
        }

        var staffCore = dependencyResolver.Resolve<IStaffCore>();
        long userId = await staffCore.GetUserIdOfStaffIdAsync(staffId, cancellationToken);
        return GetWebSocketAppConnectionsOfUser(userId);
    }

    private IEnumerable<IWebSocketAppConnection>? GetWebSocketAppConnectionsOfUser(long userId)
    {
        if (!webSocketConnectionsOfUsers.TryGetValue(userId, out var webSocketAppConnectionsOfStaff))
        {
            return null;
        }

        // Copies the collection into a new one so that callers can enumerate it while connections
        // are added or removed concurrently.
        return [ ..webSocketAppConnectionsOfStaff ];
    }

    /// <summary>
    /// Sends the staff record to all connections of the staff's user.
    /// </summary>
    public async Task SendUpdateMessageForStaffDtoAsync(StaffDto updatedStaff,
        CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(updatedStaff);
        using var dependencyResolver = DependencyResolving.GetResolver();
        var webSocketAppConnectionsOfStaff =
            await GetWebSocketAppConnectionsOfStaffAsync(updatedStaff.Id, dependencyResolver, cancellationToken);
        // All connections in a snapshot share one user id because the registry is keyed by it, so
        // checking the feature on the first one covers every connection.
        if (webSocketAppConnectionsOfStaff == null || webSocketAppConnectionsOfStaff.Empty() ||
            !await AppMessageFeatureVerifying.HasUserRequiredFeatureForAppMessageAsync(
                webSocketAppConnectionsOfStaff.First().UserId, AppMessageType.UpdatedStaff, dependencyResolver,
                cancellationToken)) return;
        // Each send has its own try/catch, so one broken connection does not stop delivery to the
        // others.
        foreach (var webSocketAppConnectionOfStaff in webSocketAppConnectionsOfStaff)
            try
            {
                await webSocketAppConnectionOfStaff.SendUpdatedStaffAppMessageAsync(updatedStaff);
            }
            catch (Exception ex)
            {
                logger.Error($"could not send app message to update staff (app websocket connection id = {webSocketAppConnectionOfStaff.Id}, " +
                             $"staff id = {updatedStaff.Id})", ex);
            }
    }

    /// <summary>
    /// Looks up connections directly by user id, with no staff-to-user mapping and no
    /// IsAnyClientConnected shortcut.
    /// </summary>
    public async Task SendUpdateMessageForUserDtoAsync(UserDto updatedUser,
        CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(updatedUser);
        using var dependencyResolver = DependencyResolving.GetResolver();
        var webSocketAppConnectionsOfStaff = GetWebSocketAppConnectionsOfUser(updatedUser.Id);
        if (webSocketAppConnectionsOfStaff == null || webSocketAppConnectionsOfStaff.Empty() ||
            !await AppMessageFeatureVerifying.HasUserRequiredFeatureForAppMessageAsync(
                webSocketAppConnectionsOfStaff.First().UserId, AppMessageType.UpdatedUser, dependencyResolver,
                cancellationToken)) return;
        foreach (var webSocketAppConnectionOfStaff in webSocketAppConnectionsOfStaff)
            try
            {
                await webSocketAppConnectionOfStaff.SendUpdatedUserAppMessageAsync(updatedUser);
            }
            catch (Exception e)
            {
                logger.Error($"could not send app message to update user (app websocket connection id = {webSocketAppConnectionOfStaff.Id}", e);
            }
    }

    /// <summary>
    /// Sends leave information that the caller has already built, keyed by its StaffId.
    /// </summary>
    public async Task SendUpdateMessageForStaffLeaveInformationAsync(StaffLeaveInformationDto updatedStaffLeaveInformation,
        CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(updatedStaffLeaveInformation);
        using var dependencyResolver = DependencyResolving.GetResolver();
        var webSocketAppConnectionsOfStaff =
            await GetWebSocketAppConnectionsOfStaffAsync(updatedStaffLeaveInformation.StaffId, dependencyResolver, cancellationToken);
        if (webSocketAppConnectionsOfStaff == null || webSocketAppConnectionsOfStaff.Empty() ||
            !await AppMessageFeatureVerifying.HasUserRequiredFeatureForAppMessageAsync(
                webSocketAppConnectionsOfStaff.First().UserId, AppMessageType.UpdatedStaffLeaveInformation, dependencyResolver,
                cancellationToken)) return;
        foreach (var webSocketAppConnectionOfStaff in webSocketAppConnectionsOfStaff)
            try
            {
                await webSocketAppConnectionOfStaff.SendUpdatedStaffLeaveInformationAsync(updatedStaffLeaveInformation);
            }
            catch (Exception ex)
            {
                logger.Error($"could not send app message to update staff leave information (app websocket connection id = {webSocketAppConnectionOfStaff.Id}, " +
                             $"staff id = {updatedStaffLeaveInformation.StaffId})", ex);
            }
    }

    /// <summary>
    /// Loads leave information for the given year only after the connection and feature checks
    /// pass, so nothing is loaded when no one would receive it.
    /// </summary>
    public async Task SendUpdateMessageForStaffLeaveInformationAsync(long staffId, Eq3Year year, CancellationToken cancellationToken = default)
    {
        using var dependencyResolver = DependencyResolving.GetResolver();
        var webSocketAppConnectionsOfStaff = await GetWebSocketAppConnectionsOfStaffAsync(staffId, dependencyResolver, cancellationToken);
        if (webSocketAppConnectionsOfStaff == null || webSocketAppConnectionsOfStaff.Empty() ||
            !await AppMessageFeatureVerifying.HasUserRequiredFeatureForAppMessageAsync(
                webSocketAppConnectionsOfStaff.First().UserId, AppMessageType.UpdatedStaffLeaveInformation, dependencyResolver,
                cancellationToken)) return;
        var leaveCore = dependencyResolver.Resolve<ILeaveCore>();
        var staffLeaveInformation = await leaveCore.GetStaffLeaveInformationAsync(staffId, year, cancellationToken);
        foreach (var webSocketAppConnectionOfStaff in webSocketAppConnectionsOfStaff)
            try
            {
                await webSocketAppConnectionOfStaff.SendUpdatedStaffLeaveInformationAsync(staffLeaveInformation);
            }
            catch (Exception ex)
            {
                logger.Error($"could not send app message to update staff leave information (app websocket connection id = {webSocketAppConnectionOfStaff.Id}, " +
                             $"staff id = {staffId})", ex);
            }
    }

    /// <summary>
    /// Sends the time balance of the month that contains the staff's current working day.
    /// </summary>
    public async Task SendUpdateMessageForTimeAccountInformationAsync(long staffId, CancellationToken cancellationToken = default)
    {
        using var dependencyResolver = DependencyResolving.GetResolver();
        var webSocketAppConnectionsOfStaff = await GetWebSocketAppConnectionsOfStaffAsync(staffId, dependencyResolver, cancellationToken);
        if (webSocketAppConnectionsOfStaff == null || webSocketAppConnectionsOfStaff.Empty() ||
            !await AppMessageFeatureVerifying.HasUserRequiredFeatureForAppMessageAsync(
                webSocketAppConnectionsOfStaff.First().UserId, AppMessageType.UpdatedTimeAccountInformation, dependencyResolver,
                cancellationToken)) return;
        var contractAnalysisCore = dependencyResolver.Resolve<IContractAnalysisCore>();
        var timeAccountBalanceCore = dependencyResolver.Resolve<ITimeAccountBalanceCore>();
        // The working day for the current timestamp is resolved first, because the month
        // definition is derived from that day rather than from the calendar date.
        var currentWorkingDayDefinition =
            await contractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(staffId, DateTime.Now, cancellationToken);
        var currentMonthDefinition =
            await contractAnalysisCore.GetMonthDefinitionOfWorkingDayAsync(currentWorkingDayDefinition.Date,
                staffId, cancellationToken);
        // Null means the balance could not be computed; the error was already logged and no
        // message is sent.
        var timeAccountInformation = await GetTimeBalanceForRangeOfDaysAsync(timeAccountBalanceCore, currentMonthDefinition, cancellationToken);
        if (timeAccountInformation != null)
            foreach (var webSocketAppConnectionOfStaff in webSocketAppConnectionsOfStaff)
                try
                {
                    await webSocketAppConnectionOfStaff.SendUpdatedTimeAccountOverviewForCurrentMonthAsync(currentMonthDefinition,
                        timeAccountInformation);
                }
                catch (Exception ex)
                {
                    logger.Error($"could not send app message to update time account information (app websocket connection id = {webSocketAppConnectionOfStaff.Id}, " +
                                 $"staff id = {staffId})", ex);
                }
    }

    /// <summary>
    /// Builds booking pairs for the current working day and for the latest earlier day within the
    /// window that has pairs, then sends them with each day's validity.
    /// </summary>
    public async Task SendUpdateMessageForLastWorkingTimesInformationAsync(long staffId,
        CancellationToken cancellationToken = default)
    {
        using var dependencyResolver = DependencyResolving.GetResolver();
        var webSocketAppConnectionsOfStaff = await GetWebSocketAppConnectionsOfStaffAsync(staffId, dependencyResolver, cancellationToken);
        if (webSocketAppConnectionsOfStaff == null || webSocketAppConnectionsOfStaff.Empty() ||
            !await AppMessageFeatureVerifying.HasUserRequiredFeatureForAppMessageAsync(
                webSocketAppConnectionsOfStaff.First().UserId, AppMessageType.UpdatedLastWorkingTimes, dependencyResolver,
                cancellationToken)) return;
        var contractAnalysisCore = dependencyResolver.Resolve<IContractAnalysisCore>();
        var timeBookingPairCore = dependencyResolver.Resolve<ITimeBookingPairCore>();

        var currentWorkingDayDefinition =
            await contractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(staffId, DateTime.Now, cancellationToken);
        var currentWorkingDay = currentWorkingDayDefinition.Date;
        // Window from the current working day back by the constant; for a current day of the 10th
        // it reaches back to the 3rd.
        var workingDaysForLastHoursInformation =
            new DateFrame(currentWorkingDay, currentWorkingDay.ReduceDay(AmountOfAdditionalIncludedWorkingDaysForLastWorkingHoursInformation));

        var workingDayDefinitions =
            await contractAnalysisCore.GetWorkingDayDefinitionsAsync(staffId, workingDaysForLastHoursInformation, cancellationToken);

        // A TMWebBaseException while building pairs is logged at info level and treated as no
        // pairs, so the message is still sent with empty lists; other exceptions propagate to the
        // caller.
        IEnumerable<TimeBookingPairDto> timeBookingPairsOfNotExcludedWorkingDays;
        try
        {
            timeBookingPairsOfNotExcludedWorkingDays = await timeBookingPairCore.GetTimeBookingPairsAsync(staffId, workingDaysForLastHoursInformation, cancellationToken);
        }
        catch (TMWebBaseException e)
        {
            logger.Info("could not generate time booking pairs for last working times information for app", e);
            timeBookingPairsOfNotExcludedWorkingDays = Enumerable.Empty<TimeBookingPairDto>();
        }

        // Grouping by working day gives unique keys, and descending order puts the newest day
        // first. Example: pairs on the 10th, 8th and 5th give groups ordered 10, 8, 5.
        var timeBookingPairsOfWorkingDays = timeBookingPairsOfNotExcludedWorkingDays
            .GroupBy(timeBookingPair => timeBookingPair.WorkingDay)
            .OrderByDescending(groupedTimeBookingPairsOfSingleWorkingDay => groupedTimeBookingPairsOfSingleWorkingDay.Key)
            .ToList();
        // SingleOrDefault is safe here because group keys are unique; null means the current day
        // has no pairs, which becomes an empty list below.
        var currentTimeBookingPairsOfWorkingDays = timeBookingPairsOfWorkingDays.SingleOrDefault(
            groupedTimeBookingPairsOfSingleWorkingDay => groupedTimeBookingPairsOfSingleWorkingDay.Key == currentWorkingDay);
        // Because of the descending order, the first group before the current day is the latest
        // earlier day with pairs; in the example above that is the 8th. Days without pairs are
        // skipped.
        var lastPreviousWorkingDayWithTimeBookingPairs = timeBookingPairsOfWorkingDays.FirstOrDefault(
            groupedTimeBookingPairsOfSingleWorkingDay =>
                groupedTimeBookingPairsOfSingleWorkingDay.Key < currentWorkingDay)?.Key;
        // Single throws unless the definitions contain exactly one entry for the current working
        // day.
        var currentWorkingDayDefinitionLight =
            workingDayDefinitions.Single(x => x.Date == currentWorkingDay);
        var appModel = new UpdatedLastWorkingTimesAppModel
        {
            CurrentWorkingDay = new UpdatedLastWorkingTimesOfWorkingDayAppModel
            {
                Date = new DateAppModel(currentWorkingDay),
                TimeBookingPairs = currentTimeBookingPairsOfWorkingDays
                    ?.Select(timeBookingPair => new GetTimeBookingPairAppModel(timeBookingPair))
                    .ToList() ?? [],
                IsValid = currentWorkingDayDefinitionLight.IsValid,
                Validity = currentWorkingDayDefinitionLight.Validity.ConvertWorkingDayValidity()
            }
        };

        // PreviousWorkingDay is set only when an earlier day with pairs exists; that day must also
        // have exactly one definition in the window.
        if (lastPreviousWorkingDayWithTimeBookingPairs.HasValue)
        {
            var lastPreviousWorkingDayDefinitionLight =
                workingDayDefinitions.Single(x => x.Date == lastPreviousWorkingDayWithTimeBookingPairs.Value);
            appModel.PreviousWorkingDay = new UpdatedLastWorkingTimesOfWorkingDayAppModel
            {
                Date = new DateAppModel(lastPreviousWorkingDayWithTimeBookingPairs.Value),
                TimeBookingPairs = timeBookingPairsOfWorkingDays
                    .SingleOrDefault(groupedTimeBookingPairsOfSingleWorkingDay =>
                        groupedTimeBookingPairsOfSingleWorkingDay.Key == lastPreviousWorkingDayWithTimeBookingPairs.Value)
                    ?.Select(timeBookingPair => new GetTimeBookingPairAppModel(timeBookingPair))
                    .ToList() ?? [],
                IsValid = lastPreviousWorkingDayDefinitionLight.IsValid,
                Validity = lastPreviousWorkingDayDefinitionLight.Validity.ConvertWorkingDayValidity()
            };
        }

        // The same app model instance is sent to every connection.
        foreach (var webSocketAppConnectionOfStaff in webSocketAppConnectionsOfStaff)
            try
            {
                await webSocketAppConnectionOfStaff.SendUpdatedLastWorkingTimes(appModel);
            }
            catch (Exception ex)
            {
                logger.Error($"could not send app message to update last working times information (app websocket connection id = {webSocketAppConnectionOfStaff.Id}, " +
                             $"staff id = {staffId})", ex);
            }
    }

    /// <summary>
    /// Sends evaluated totals for the seven days before today, excluding today. It is gated by the
    /// same feature message type as the last working times message.
    /// </summary>
    public async Task SendUpdateMessageForLastTotalTimesInformationAsync(long staffId, CancellationToken cancellationToken = default)
    {
        using var dependencyResolver = DependencyResolving.GetResolver();
        var webSocketAppConnectionsOfStaff = await GetWebSocketAppConnectionsOfStaffAsync(staffId, dependencyResolver, cancellationToken);
        if (webSocketAppConnectionsOfStaff == null || webSocketAppConnectionsOfStaff.Empty() ||
            !await AppMessageFeatureVerifying.HasUserRequiredFeatureForAppMessageAsync(
                webSocketAppConnectionsOfStaff.First().UserId, AppMessageType.UpdatedLastWorkingTimes, dependencyResolver,
                cancellationToken)) return;
        var contractAnalysisCore = dependencyResolver.Resolve<IContractAnalysisCore>();
        var workingDayCalculationComposition = dependencyResolver.Resolve<IWorkingDayCalculationCompositionCore>();

        var now = DateTime.Now;
        // Falls back to the plain calendar date when no working day is defined for the current
        // timestamp.
        var today = await contractAnalysisCore.GetWorkingDayOfTimestampAsync(staffId, now, cancellationToken)
                    ?? now.Date.ToItensoDate();
        // From the day before today back seven days; for today the 10th this is the 9th back to
        // the 3rd.
        var lastWorkingDaysTimeSpan = new DateFrame(today.ReduceDay(), today.ReduceDay(7));
        // Evaluated without overall settings and without validating working day definitions.
        var workingDaysWithCalculation = await workingDayCalculationComposition.GetEvaluatedWorkingDaysAsync(staffId, lastWorkingDaysTimeSpan,
            overallSettings: null, isValidatingWorkingDayDefinitions: false, cancellationToken);
        var appModel = new UpdatedLastTotalTimesAppModel(workingDaysWithCalculation);

        foreach (var webSocketAppConnectionOfStaff in webSocketAppConnectionsOfStaff)
            try
            {
                await webSocketAppConnectionOfStaff.SendUpdatedLastTotalTimes(appModel);
            }
            catch (Exception ex)
            {
                logger.Error($"could not send app message to update last working times information (app websocket connection id = {webSocketAppConnectionOfStaff.Id}, " +
                             $"staff id = {staffId})", ex);
            }
    }

    /// <summary>
    /// Runs under the add semaphore. It sends the API version to the new connection only; the later
    /// update methods broadcast to every connection of the user, so the user's existing connections
    /// receive the same updates again.
    /// </summary>
    private async Task InitWebSocketAppConnectionAsync(IWebSocketAppConnection webSocketAppConnection,
        CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(webSocketAppConnection);
        using var dependencyResolver = DependencyResolving.GetResolver();
        var appManagementCore = dependencyResolver.Resolve<IAppManagementCore>();
        var userCore = dependencyResolver.Resolve<IUserCore>();
        var staffCore = dependencyResolver.Resolve<IStaffCore>();
        var appApiVersion = appManagementCore.GetAppApiVersion();
        // The API version is sent before any update message, so the client receives it first.
        await webSocketAppConnection.SendApiInformationAppMessageAsync(appApiVersion);
        var user = await userCore.GetUserAsync(webSocketAppConnection.UserId, cancellationToken);
        // Throws from EnsureNotNull if the user core returns null, which ends initialization
        // before any staff message is sent.
        await SendUpdateMessageForUserDtoAsync(user, cancellationToken);
        var staff = await staffCore.GetStaffFromUserIdAsync(webSocketAppConnection.UserId, cancellationToken);
        // Users without a staff record receive only the API version and user messages.
        if (staff != null)
        {
            await SendUpdateMessageForStaffDtoAsync(staff, cancellationToken);
            var leaveCore = dependencyResolver.Resolve<ILeaveCore>();
            var currentWorkingDayDefinition =
                await dependencyResolver.Resolve<IContractAnalysisCore>()
                    .GetWorkingDayDefinitionOfTimestampAsync(staff.Id, DateTime.Now, cancellationToken);
            // Leave information is loaded for the year of the current working day, which can
            // differ from the calendar year near the turn of the year.
            var staffLeaveInformation = await leaveCore.GetStaffLeaveInformationAsync(staff.Id, new Eq3Year(currentWorkingDayDefinition.Date.Year), cancellationToken);
            await SendUpdateMessageForStaffLeaveInformationAsync(staffLeaveInformation, cancellationToken);
            // These run one after another, each doing its own connection snapshot and feature
            // check before sending.
            await SendUpdateMessageForTimeAccountInformationAsync(staff.Id, cancellationToken);
            await SendUpdateMessageForLastWorkingTimesInformationAsync(staff.Id, cancellationToken);
            await SendUpdateMessageForLastTotalTimesInformationAsync(staff.Id, cancellationToken);
        }
    }

    /// <summary>
    /// Wraps the balance call so that any exception is logged and turned into null instead of
    /// ending the caller's update.
    /// </summary>
    private async Task<TimeBalanceForRangeOfDaysDto?> GetTimeBalanceForRangeOfDaysAsync(
        ITimeAccountBalanceCore timeAccountBalanceCore,
        MonthDefinitionDto currentMonthDefinition, CancellationToken cancellationToken=default)
    {
        try
        {
            // The range is the month definition converted to a date frame for that month's staff.
            return await timeAccountBalanceCore.GetTimeBalanceForWorkingDaysAsync(currentMonthDefinition.StaffId, currentMonthDefinition.ToDateFrame(), cancellationToken);
        }
        catch (Exception e)
        {
                logger.Error($"cannot generate time account overview during app handling (staff id = {currentMonthDefinition.StaffId})", e);
                return null;
        }
    }

    #region IDisposable Support

    /// <summary>
    /// Makes repeated Dispose calls do nothing.
    /// </summary>
    private bool disposedValue = false;

    /// <summary>
    /// Disposes only the semaphore; registered connections are neither closed nor disposed here.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
                webSocketConnectionsOfUsersSemaphore?.Dispose();
            disposedValue = true;
        }
    }

    /// <summary>
    /// Disposes managed state by calling Dispose(true).
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
    }

    #endregion
}
