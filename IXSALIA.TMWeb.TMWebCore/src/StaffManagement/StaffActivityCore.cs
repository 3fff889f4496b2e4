using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.Activity;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebException.General;

namespace IXSALIA.TMWeb.TMWebCore.StaffManagement
{
    /// <summary>
    /// handles the staff activity
    /// </summary>
    public class StaffActivityCore : TransactionCore, IStaffActivityCore
    {
        /// <summary>
        /// the staff data accessor
        /// </summary>
        private readonly IStaffDataAccessor staffDataAccessor;

        /// <summary>
        /// the restriction core
        /// </summary>
        private readonly IRestrictionCore restrictionCore;

        /// <summary>
        /// the core for staff
        /// </summary>
        private readonly IStaffCore staffCore;

        /// <summary>
        /// the cores for staff link removals
        /// </summary>
        private readonly IEnumerable<ISetStaffActivityPreparationCore> staffLinkRemoverCores;

        /// <summary>
        /// observers of staff activity changes
        /// </summary>
        private readonly List<IObserver<StaffChangedEvent>> observers = new List<IObserver<StaffChangedEvent>>();

        /// <summary>
        /// a logger for the staff activity core
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<StaffActivityCore>();

        /// <summary>
        /// initializes a new instance of the StaffActivityCore class
        /// </summary>
        /// <param name="staffDataAccessor"></param>
        /// <param name="restrictionCore"></param>
        /// <param name="staffCore"></param>
        /// <param name="staffLinkRemoverCores"></param>
        public StaffActivityCore(IStaffDataAccessor staffDataAccessor, IRestrictionCore restrictionCore, IStaffCore staffCore, ISetStaffActivityPreparationCore[] staffLinkRemoverCores)
        {
            this.staffDataAccessor = staffDataAccessor;
            this.restrictionCore = restrictionCore;
            this.staffCore = staffCore;
            this.staffLinkRemoverCores = staffLinkRemoverCores;
        }

        /// <summary>
        /// sets the staff activity of the given staff to the given state of activity
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="staffActivity"></param>
        /// <returns></returns>
        public async Task<SetStaffActivityResultDto> SetStaffActivityAsync(long staffId, bool staffActivity, CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Requesting the state the staff already has is a no-op: no transaction, no
            // notification, and an empty result.
            if ((await this.staffCore.GetStaffAsync(staffId, cancellationToken)).IsActive == staffActivity)
            {
                return new SetStaffActivityResultDto();
            }

            // Observers are informed only when the change was written, not when the result
            // carries errors and the transaction was rolled back.
            var result = await SetStaffActivityWithTransactionAsync(staffId, staffActivity, cancellationToken);
            if (result.WasSuccessful)
            {
                await informObserversAboutEditedStaffActivityAsync(
                    staffId,
                    staffActivity,
                    cancellationToken);
            }
            return result;
        }

        /// <summary>
        /// gets the activity status of the given staff
        /// </summary>
        /// <param name="staffId"></param>
        /// <returns></returns>
        public Task<bool> IsStaffActiveAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return this.staffDataAccessor.IsStaffActiveAsync(staffId, cancellationToken);
        }
        
        /// <summary>
        /// sets the staff activity of the given staff to the given state of activity
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="staffActivity"></param>
        /// <returns></returns>
        private async Task<SetStaffActivityResultDto> SetStaffActivityWithTransactionAsync(long staffId, bool staffActivity, CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            return await base.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync(
                async () => 
                    {
                        SetStaffActivityResultDto result = new SetStaffActivityResultDto();

                        if (staffActivity)
                        {
                            // Activation only checks that one more active staff fits the staff
                            // limit; it runs no preparation cores.
                            if (await this.restrictionCore.StaffAmountRestrictionHolder.IsLimitReachedWithAdditionalAsync(cancellationToken))
                            {
                                result.AddSetStaffActivityErrorType(SetStaffActivityErrorType.ActivationWouldExceedStaffRestrictionAmount);
                            }
                        }
                        else
                        {
                            // All preparation cores run and their errors are merged; none stops
                            // the others.
                            foreach (var linkRemoverCore in this.staffLinkRemoverCores)
                            {
                                var linkRemoverResult = await linkRemoverCore.PrepareStaffDeactivationAsync(staffId, cancellationToken);
                                result.ImportPreparationForSettingStaffActivityResultDto(linkRemoverResult);
                            }
                        }

                        // On any error the transaction is marked for rollback, so changes made by
                        // the preparation cores inside it are undone and the activity flag is not
                        // written.
                        if (!result.WasSuccessful)
                        {
                            this.ShouldRollbackTransaction = true;

                            return result;
                        }

                        try
                        {
                            // A failure here is recorded in the result and, as above, marks
                            // the transaction for rollback.
                            await this.staffDataAccessor.SetStaffActivityAsync(staffId, staffActivity, cancellationToken);
                        }
                        catch (Exception ex)
                        {
                            logger.Error("cannot persist new staff activity", ex);
                            result.AddSetStaffActivityErrorType(SetStaffActivityErrorType.InternalError);
                            this.ShouldRollbackTransaction = true;
                        }

                        return result;
                    },
                "SetStaffActivityWithTransactionAsync");
        }

        /// <summary>
        /// subscribes many observers
        /// </summary>
        /// <param name="observers"></param>
        public void SubscribeMany(params IObserver<StaffChangedEvent>[] observers)
        {
            foreach (var observer in observers)
            {
                this.Subscribe(observer);
            }
        }

        /// <summary>
        /// subscribes an observer
        /// </summary>
        /// <param name="observer"></param>
        public IDisposable Subscribe(IObserver<StaffChangedEvent> observer)
        {
            // Duplicate subscriptions are ignored, so each observer gets one event per change.
            if (!this.observers.Contains(observer))
            {
                this.observers.Add(observer);
            }

            return new Unsubscriber<StaffChangedEvent>(this.observers, observer);
        }

        /// <summary>
        /// informs observers
        /// </summary>
        /// <param name="staffId"></param>
        /// <param name="activity"></param>
        private async Task informObserversAboutEditedStaffActivityAsync(long staffId, bool activity, CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Staff is reloaded after the change so observers get its current state.
            var staff = await this.staffCore.GetStaffAsync(staffId, cancellationToken);

            ChangedEventType eventType = activity ? ChangedEventType.Reactivated : ChangedEventType.Deactivated;
            StaffChangedEvent staffChangedEvent = new StaffChangedEvent(eventType, staff);

            foreach (IObserver<StaffChangedEvent> observer in this.observers)
            {
                // Each observer is notified on its own task, so observer work or exceptions do not
                // delay or fail the caller.
                DefaultTaskScheduler.StartNew(
                    () => observer.OnNext(staffChangedEvent),
                    "observer pattern for staff activity");
            }
        }
    }
}
