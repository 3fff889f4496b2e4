/*
 * Receives change notifications for staff, users, leave information, time balance entries, changed
 * working days and newly calculated working days, and turns them into update messages for the app
 * through one shared AppCommunicationHandler. Each OnNext filters or groups its batch and then
 * hands the sending to DefaultTaskScheduler.StartNewAsync, so the observer returns at once and the
 * sends run in the background without being awaited. For calculated working days even the
 * filtering runs in the background, because it must resolve staff and contract services and ask
 * whether the user is connected before anything is sent. OnCompleted and OnError are empty for
 * every stream, so completion and errors from a source are ignored.
 */
using IXSALIA.Library.Utils;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ObserverForDistributionModules;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Handler
{
    public class ObserverForAppCommunicationHandler : IObserverForAppCommunicationHandler
    {
        /// <summary>
        /// The single handler that every background send goes through; it is set once in the
        /// constructor and never replaced.
        /// </summary>
        private readonly AppCommunicationHandler appCommunicationHandler;

        public ObserverForAppCommunicationHandler(AppCommunicationHandler appCommunicationHandler)
        {
            this.appCommunicationHandler = appCommunicationHandler;
        }

        void IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>.OnCompleted()
        {
        }

        void IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>.OnError(Exception error)
        {
        }

        void IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>.OnNext(IEnumerable<StaffLeaveInformationChangedEvent> events)
        {
            if (events == null || events.Empty())
            {
                return;
            }

            // Only events for the current calendar year on the local clock are forwarded, and each
            // gets its own background task, so two events for the same staff lead to two messages.
            foreach (StaffLeaveInformationChangedEvent singleEvent in events.Where(x => x.Dto.Year.Value == DateTime.Now.Year))
            {
                DefaultTaskScheduler.StartNewAsync(async () =>
                {
                    await this.appCommunicationHandler.SendUpdateMessageForStaffLeaveInformationAsync(singleEvent.Dto);
                }, "send update message for staff leave information to app");
            }
        }

        void IObserver<StaffChangedEvent>.OnCompleted()
        {
        }

        void IObserver<StaffChangedEvent>.OnError(Exception error)
        {
        }

        void IObserver<StaffChangedEvent>.OnNext(StaffChangedEvent e)
        {
            // A null event or one without a DTO is dropped before any task is started.
            if (e == null || e.Dto == null)
            {
                return;
            }

            DefaultTaskScheduler.StartNewAsync(async () =>
            {
                await this.appCommunicationHandler.SendUpdateMessageForStaffDtoAsync(e.Dto);
            }, "send update message for staff update to app");
        }

        void IObserver<UserChangedEvent>.OnCompleted()
        {
        }

        void IObserver<UserChangedEvent>.OnError(Exception error)
        {
        }

        void IObserver<UserChangedEvent>.OnNext(UserChangedEvent e)
        {
            if (e == null || e.Dto == null)
            {
                return;
            }

            DefaultTaskScheduler.StartNewAsync(async () =>
            {
                await this.appCommunicationHandler.SendUpdateMessageForUserDtoAsync(e.Dto);
            }, "send update message for user update to app");
        }

        void IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>.OnCompleted()
        {
        }

        void IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>.OnError(Exception error)
        {
        }

        void IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>.OnNext(IEnumerable<TimeBalanceEntryChangedEvent> events)
        {
            if (events == null || events.Empty())
            {
                return;
            }

            // Grouping by staff means each staff in the batch gets at most one time account
            // message, however many of their entries changed.
            foreach (IGrouping<long, TimeBalanceEntryChangedEvent> singleEvent in events.GroupBy(e => e.Dto.StaffId))
            {
                long staffId = singleEvent.Key;

                // The latest working day is taken over the whole batch rather than this staff's
                // group, so all staff in one batch pass or fail the check together: if that day is
                // 70 days back nothing is sent, and if it is 10 days back every staff is updated.
                Date latestWorkingDayInEvent = events.Max(e => e.Dto.WorkingDay);
                if (ItensoDateUtils.Now < ItensoDateUtils.AddDays(latestWorkingDayInEvent, 65)) //No evaluated working days are available beyond this point in time
                {
                    DefaultTaskScheduler.StartNewAsync(async () =>
                    {
                        await this.appCommunicationHandler.SendUpdateMessageForTimeAccountInformationAsync(staffId);
                    }, "send update message time account information to app");
                }
            }
        }

        void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnCompleted()
        {
        }

        void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnError(Exception error)
        {
        }

        void IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>.OnNext(IEnumerable<ChangedWorkingDayOfStaffEvent> events)
        {
            if (events == null || events.Empty())
            {
                return;
            }

            // Events without a current working day are dropped; for each remaining staff, the
            // latest current working day in the batch decides which leave year is refreshed.
            foreach (IGrouping<long, ChangedWorkingDayOfStaffEvent> singleEvent in events.Where(e => e.CurrentWorkingDay != null).GroupBy(e => e.StaffId))
            {
                long staffId = singleEvent.Key;
                Date currentWorkingDay = singleEvent.Max(e => e.CurrentWorkingDay!.Value);

                DefaultTaskScheduler.StartNewAsync(async () =>
                {
                    // Both sends run in one task and are awaited in turn, so leave information for
                    // that day's year always goes out before the time account update.
                    await this.appCommunicationHandler.SendUpdateMessageForStaffLeaveInformationAsync(staffId, new Eq3Year(currentWorkingDay.Year));
                    await this.appCommunicationHandler.SendUpdateMessageForTimeAccountInformationAsync(staffId);
                }, "send update messages for changed working day to app");
            }
        }

        void IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>.OnCompleted()
        {
        }

        void IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>.OnError(Exception error)
        {
        }

        void IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>.OnNext(IEnumerable<CalculatedEvaluatedWorkingDayEvent> events)
        {
            // The null and empty check also happens inside the background task, so this callback
            // never blocks on resolving services or on the sends.
            DefaultTaskScheduler.StartNewAsync(async () =>
            {
                await this.OnNextAsync(events);
            }, "observer pattern for calculated evaluated working days");
        }

        private async Task OnNextAsync(IEnumerable<CalculatedEvaluatedWorkingDayEvent> events, CancellationToken cancellationToken = default)
        {
            if (events == null || events.Empty())
            {
                return;
            }

            // The resolver lives for one batch; the cores taken from it are only used inside this
            // block, before the resolver is disposed.
            using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
            {
                IStaffCore staffCore = dependencyResolver.Resolve<IStaffCore>();
                IContractAnalysisCore contractAnalysisCore = dependencyResolver.Resolve<IContractAnalysisCore>();

                // The working days are copied into a list once, so grouping does not enumerate the
                // incoming events again.
                IEnumerable<EvaluatedWorkingDayDto> evaluatedWorkingDays = events.Select(x => x.CalculatedEvaluatedWorkingDay).ToList();
                foreach (IGrouping<long, EvaluatedWorkingDayDto> evaluatedWorkingDaysOfStaff in evaluatedWorkingDays.GroupBy(x => x.StaffId))
                {
                    long staffId = evaluatedWorkingDaysOfStaff.Key;
                    // Looking up the user of the staff comes first, so staff whose user has no
                    // open app connection are skipped before any working day check or send.
                    long userIdOfStaff = await staffCore.GetUserIdOfStaffIdAsync(staffId, cancellationToken);
                    bool userIdIsConnected = this.appCommunicationHandler.IsUserConnected(userIdOfStaff);
                    if (!userIdIsConnected)
                    {
                        continue;
                    }

                    // A batch holding only Unknown days for this staff sends nothing.
                    bool staffHasOnlyNotDefinedWorkingDays = evaluatedWorkingDaysOfStaff.All(evaluatedWorkingDay => evaluatedWorkingDay.ChronologicalState == WorkingDayChronologicalStateType.Unknown);
                    if (!staffHasOnlyNotDefinedWorkingDays)
                    {
                        // Uses the day marked CurrentWorkingDay in the batch, or else asks the contract
                        // analysis for the working day of the current time.
                        Date? availableToDate = evaluatedWorkingDaysOfStaff.FirstOrDefault(evaluatedWorkingDay => evaluatedWorkingDay.ChronologicalState == WorkingDayChronologicalStateType.CurrentWorkingDay)?.Date ?? (await contractAnalysisCore.GetWorkingDayOfTimestampAsync(staffId, DateTime.Now, cancellationToken)).Value;
                        // The send needs the available-to date to be at most seven days after the
                        // latest date in this staff's batch: with the current working day 3 days
                        // after it the messages go out, and with 10 days after it nothing is sent.
                        if (availableToDate <= evaluatedWorkingDaysOfStaff.Max(x => x.Date) + TimeSpan.FromDays(7)) //Compute last work times manually in new working days
                        {
                            // Last working times are sent before last total times, each awaited,
                            // and the same token is passed to both.
                            await this.appCommunicationHandler.SendUpdateMessageForLastWorkingTimesInformationAsync(staffId, cancellationToken);
                            await this.appCommunicationHandler.SendUpdateMessageForLastTotalTimesInformationAsync(staffId, cancellationToken);
                        }
                    }
                }
            }
        }
    }
}
