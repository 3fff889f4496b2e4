using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Routing;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.Plus7SyncServiceConnection;
using IXSALIA.TMWeb.Plus7SyncServiceConnection.Handler;
using IXSALIA.TMWeb.TMWebCore;
using IXSALIA.TMWeb.TMWebCore.Absence;
using IXSALIA.TMWeb.TMWebCore.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebCore.ChangeHistory;
using IXSALIA.TMWeb.TMWebCore.Holiday;
using IXSALIA.TMWeb.TMWebCore.Leave;
using IXSALIA.TMWeb.TMWebCore.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebCore.StaffManagement;
using IXSALIA.TMWeb.TMWebCore.TimeAccount;
using IXSALIA.TMWeb.TMWebCore.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebCore.TimeBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Ldap;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ObserverForDistributionModules;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Recovery;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TroubleBooking;
using IXSALIA.TMWeb.TMWebCoreInterfaces.WorkingTimeStatus;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.TroubleBooking;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using IXSALIA.TMWeb.TMWebApi.Hubs;
using IXSALIA.TMWeb.TMWebEntityModel.Migrations;
using IXSALIA.TMWeb.TMWebUnityConfig;
using Microsoft.AspNet.SignalR;
using SqlServer.Sqlite;
using Unity;
using Unity.Injection;

namespace IXSALIA.TMWeb.TMWebApi
{
	/// <summary>
	/// The program's start: the web host raises <see cref="Application_Start"/> once per application domain.
	/// </summary>
	public class WebApiApplication : HttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
			log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(Server.MapPath("~/Log4Net.config")));
			var logger = LoggingFactory.CreateLogger(typeof(WebApiApplication));
			// The first touch of UnityConfig builds its default and hub containers; requests resolve from a child of the default one.
			GlobalConfiguration.Configuration.DependencyResolver = new UnityWebApiDependencyResolver(UnityConfig.DefaultContainer.CreateChildContainer());
			// Hub clients are addressed by the user id of the signed-in user (Clients.User(userId.ToString())).
			GlobalHost.DependencyResolver.Register(typeof(IUserIdProvider), () => new UserIdProvider());
			// The websocket endpoints go before Web API's routes, whose api/{controller}/{id} would take their paths.
			RouteTable.Routes.Add("Plus7SyncServiceWebsocket", new Route("api/plus7-sync/websocket", new Plus7WebsocketRouteHandler()));
			GlobalConfiguration.Configure(WebApiConfig.Register);
			// A new database gets the schema of the current model and the seed, as the migrator gives them; an existing one stays as it is.
			Directory.CreateDirectory(Server.MapPath("~/App_Data"));
			if (SqliteDatabase.CreateIfNotExists(new DatabaseConfiguration()))
			{
				logger.Info("database created and seeded");
			}
			// Each source built by the container gets its observers through SubscribeMany (Unity's method injection); an observer
			// named by its interface is the one the loaded distribution modules register for it.
			SubscribeObservers(UnityConfig.DefaultContainer);
			// The main licence is loaded and the validly licensed distribution modules are configured before the first request.
			bool isMainLicenseValid = AsyncHelper.RunSync(async () =>
			{
				using (var resolver = DependencyResolving.GetResolver())
				{
					var mainLicenseCore = resolver.Resolve<IMainLicenseCore>();
					await mainLicenseCore.InitializeMainLicenseAsync();
					await resolver.Resolve<ILicenseCore>().ConfigureAllValidDistributionModuleLicensesAsync();
					return await mainLicenseCore.IsLoadedMainLicenseValidAsync();
				}
			});
			if (!isMainLicenseValid)
			{
				logger.Warn("no valid main license loaded, no distribution module is configured");
			}
			DefaultTaskScheduler.StartNewAsync(async () =>
			{
				using (var resolver = DependencyResolving.GetResolver())
				{
					await resolver.Resolve<IRecoveryCore>().DoRecoveryAsync();
				}
			}, "recovery of the predefined administrative user");
			DefaultTaskScheduler.StartNewAsync(DeleteOutdatedTroubleBookingsAsync, "deletion of outdated trouble bookings");
			DefaultTaskScheduler.StartNewAsync(CheckForChangedWorkingDaysPeriodicallyAsync, "periodic check for changed working days");
			DefaultTaskScheduler.StartNewAsync(RefreshLdapUserCachePeriodicallyAsync, "periodic refresh of the LDAP user cache");
			logger.Info("started the recovery, the deletion of outdated trouble bookings, the working day change check and the LDAP user cache refresh");
			logger.Info("application started");
		}

		/// <summary>
		/// How often the working days of the staff are compared with the last ones seen, and how soon a changed or missing
		/// LDAP query interval is read again.
		/// </summary>
		private static readonly TimeSpan backgroundCheckInterval = TimeSpan.FromMinutes(1);

		private static void SubscribeObservers(IUnityContainer container)
		{
			container.RegisterType<TimeBookingCore>(SubscribeMany<TimeBookingCore>(nameof(TimeBookingCore.SubscribeMany), typeof(ObserverForRecalculation), typeof(ObserverForWorkingDayCalculation), typeof(ObserverForChangeHistory)));
			container.RegisterType<StaffAbsenceCore>(SubscribeMany<StaffAbsenceCore>(nameof(StaffAbsenceCore.SubscribeMany), typeof(ObserverForRecalculation), typeof(ObserverForChangeHistory)));
			container.RegisterType<AbsenceCauseCore>(SubscribeMany<AbsenceCauseCore>(nameof(AbsenceCauseCore.SubscribeMany), typeof(ObserverForChangeHistory)));
			container.RegisterType<ContractCore>(
				SubscribeMany<ContractCore>(nameof(ContractCore.SubscribeManyContractChangedEventObserver), typeof(ObserverForRecalculation), typeof(ObserverForIAutoTimeAccountCorrectionManagementCore)),
				SubscribeMany<ContractCore>(nameof(ContractCore.SubscribeManyContractAssignmentChangedEventObservers), typeof(ObserverForRecalculation), typeof(ObserverForIAutoTimeAccountCorrectionManagementCore)));
			container.RegisterType<WeeklyWorkScheduleCore>(
				SubscribeMany<WeeklyWorkScheduleCore>(nameof(WeeklyWorkScheduleCore.SubscribeManyWeeklyWorkScheduleChangedEventObservers), typeof(ObserverForRecalculation)),
				SubscribeMany<WeeklyWorkScheduleCore>(nameof(WeeklyWorkScheduleCore.SubscribeManyDailyWorkScheduleChangedEventObservers), typeof(ObserverForRecalculation)));
			container.RegisterType<TimeAccountCorrectionCore>(
				SubscribeMany<TimeAccountCorrectionCore>(nameof(TimeAccountCorrectionCore.SubscribeManyVariableTimeAccountCorrectionChangedEventObservers), typeof(ObserverForRecalculation)),
				SubscribeMany<TimeAccountCorrectionCore>(nameof(TimeAccountCorrectionCore.SubscribeManyFixedTimeAccountCorrectionChangedEventObservers), typeof(ObserverForRecalculation)));
			container.RegisterType<HolidayCore>(SubscribeMany<HolidayCore>(nameof(HolidayCore.SubscribeMany), typeof(ObserverForRecalculation)));
			container.RegisterType<HolidayRegionAssignmentCore>(SubscribeMany<HolidayRegionAssignmentCore>(nameof(HolidayRegionAssignmentCore.SubscribeMany), typeof(ObserverForRecalculation)));
			container.RegisterType<GlobalEvaluationParameterAdministrationCore>(SubscribeMany<GlobalEvaluationParameterAdministrationCore>(nameof(GlobalEvaluationParameterAdministrationCore.SubscribeMany), typeof(ObserverForRecalculation)));
			container.RegisterType<MandatoryOvertimeCore>(SubscribeMany<MandatoryOvertimeCore>(nameof(MandatoryOvertimeCore.SubscribeMany), typeof(ObserverForRecalculation)));
			container.RegisterType<CheckForWorkingDayChangeCore>(SubscribeMany<CheckForWorkingDayChangeCore>(nameof(CheckForWorkingDayChangeCore.SubscribeMany), typeof(ObserverForRecalculation), typeof(ObserverForWorkingDayCalculation), typeof(ObserverForICheckForEvaluationMonthChangeCore), typeof(IObserverForAppCommunicationHandler)));
			container.RegisterType<CheckForEvaluationMonthChangeCore>(SubscribeMany<CheckForEvaluationMonthChangeCore>(nameof(CheckForEvaluationMonthChangeCore.SubscribeMany), typeof(ObserverForITimeAccountManagementCore), typeof(ObserverForIAutoTimeAccountCorrectionManagementCore)));
			container.RegisterType<ObserverForWorkingDayCalculation>(SubscribeMany<ObserverForWorkingDayCalculation>(nameof(ObserverForWorkingDayCalculation.SubscribeMany), typeof(IWorkingTimeStatusCore), typeof(IObserverForAppCommunicationHandler)));
			container.RegisterType<LeaveCore>(SubscribeMany<LeaveCore>(nameof(LeaveCore.SubscribeMany), typeof(IObserverForAppCommunicationHandler)));
			container.RegisterType<StaffCore>(SubscribeMany<StaffCore>(nameof(StaffCore.SubscribeMany), typeof(IObserverForAppCommunicationHandler), typeof(ObserverForPlus7Sync)));
			container.RegisterType<StaffActivityCore>(SubscribeMany<StaffActivityCore>(nameof(StaffActivityCore.SubscribeMany), typeof(IObserverForAppCommunicationHandler), typeof(ObserverForPlus7Sync)));
			container.RegisterType<UserCore>(SubscribeMany<UserCore>(nameof(UserCore.SubscribeMany), typeof(IObserverForAppCommunicationHandler)));
			container.RegisterType<TimeAccountBalanceCalculationCore>(SubscribeMany<TimeAccountBalanceCalculationCore>(nameof(TimeAccountBalanceCalculationCore.SubscribeMany), typeof(IObserverForAppCommunicationHandler)));
		}

		private static InjectionMethod SubscribeMany<TSource>(string methodName, params Type[] observerTypes)
		{
			Type observerArrayType = typeof(TSource).GetMethod(methodName).GetParameters().Single().ParameterType;
			return new InjectionMethod(methodName, new ResolvedArrayParameter(observerArrayType.GetElementType(), observerTypes.Select(observerType => (object)new ResolvedParameter(observerType)).ToArray()));
		}

		/// <summary>
		/// Trouble bookings transferred before the earliest day a closed time account can be opened again (two years back,
		/// as in TimeAccountManagementCore) can no longer be imported and are deleted once at the start.
		/// </summary>
		private static async Task DeleteOutdatedTroubleBookingsAsync()
		{
			DateTime earliestOpeningDate = DateTime.Today.AddYears(-2);
			using (var resolver = DependencyResolving.GetResolver())
			{
				var troubleBookingCore = resolver.Resolve<ITroubleBookingCore>();
				await troubleBookingCore.DeleteTroubleBookingsUntilTimestampAsync(TroubleBookingType.Plus6, earliestOpeningDate);
				await troubleBookingCore.DeleteTroubleBookingsUntilTimestampAsync(TroubleBookingType.Plus7, earliestOpeningDate);
			}
		}

		/// <summary>
		/// Informs the observers of changed working days; the first check after the start reports every active staff.
		/// </summary>
		private static async Task CheckForChangedWorkingDaysPeriodicallyAsync()
		{
			while (true)
			{
				await DefaultTaskScheduler.StartNewAsync(async () =>
				{
					using (var resolver = DependencyResolving.GetResolver())
					{
						await resolver.Resolve<ICheckForWorkingDayChangeCore>().CheckForChangedWorkingDaysAsync();
					}
				}, "check for changed working days");
				await Task.Delay(backgroundCheckInterval);
			}
		}

		/// <summary>
		/// Refreshes the LDAP user cache at the times the Quartz cron expression of the saved LDAP query interval gives. The
		/// interval is read again at least every <see cref="backgroundCheckInterval"/>, so a saved change takes effect.
		/// </summary>
		private static async Task RefreshLdapUserCachePeriodicallyAsync()
		{
			while (true)
			{
				TimeSpan? timeToNextInterval = null;
				await DefaultTaskScheduler.StartNewAsync(async () =>
				{
					using (var resolver = DependencyResolving.GetResolver())
					{
						var ldapCore = resolver.Resolve<ILdapCore>();
						timeToNextInterval = await ldapCore.GetTimeToNextIntervalAsync((await ldapCore.GetLdapConfigurationAsync()).LdapQueryInterval);
					}
				}, "read LDAP query interval");
				// The next cron time is waited for when it comes within the check interval; else the interval is read again after it.
				bool isRefreshDue = timeToNextInterval.HasValue && timeToNextInterval.Value <= backgroundCheckInterval;
				await Task.Delay(isRefreshDue ? TimeSpan.FromTicks(Math.Max(timeToNextInterval.Value.Ticks, 0)) : backgroundCheckInterval);
				if (isRefreshDue)
				{
					await DefaultTaskScheduler.StartNewAsync(async () =>
					{
						using (var resolver = DependencyResolving.GetResolver())
						{
							await resolver.Resolve<ILdapCore>().RefreshLdapUserCacheAsync();
						}
					}, "refresh LDAP user cache");
				}
			}
		}
	}
}
