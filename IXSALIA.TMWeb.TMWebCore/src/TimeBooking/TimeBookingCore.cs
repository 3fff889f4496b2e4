/*
 * Creates, edits and soft-deletes time bookings through the data accessor, after the time account
 * core confirms the staff's account is open at the booking's timestamp. Public mutations follow
 * one order: validate input and the timestamp limit, check the account, write, then publish a list
 * of TimeBookingChangedEvent to subscribed observers. Each observer's OnNext runs in its own
 * scheduled task, so callers do not wait for observers. Supplemented creation, batch creation and
 * booking-type edits group their writes in a ReadCommitted transaction from TransactionCore.
 * Editability and removability are both read from the time account's manipulability for the
 * booking's day.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.TimeAccount;
using IXSALIA.TMWeb.TMWebException.TimeBooking;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TimeBooking
{
    public class TimeBookingCore : TransactionCore, ITimeBookingCore, ITMWebObservable<IList<TimeBookingChangedEvent>>, IObservable<IList<TimeBookingChangedEvent>>
    {
        #region private fields

        private readonly ITimeBookingDataAccessor timeBookingDataAccessor;
        /// <summary>
        /// Answers whether a staff's account is open at a timestamp, and how far data in a date
        /// range may be changed.
        /// </summary>
        private readonly ITimeAccountManagementCore timeAccountCore;
        /// <summary>
        /// Used for the reads in deletion and the manipulability queries; the edit paths read
        /// through the data accessor instead.
        /// </summary>
        private readonly IGetTimeBookingCore getTimeBookingCore;

        #endregion

        #region public constructors and destructors

        public TimeBookingCore(ITimeBookingDataAccessor timeBookingDataAccessor,
          ITimeAccountManagementCore timeAccountCore,
          IGetTimeBookingCore getTimeBookingCore)
        {
            this.timeBookingDataAccessor = timeBookingDataAccessor;
            this.timeAccountCore = timeAccountCore;
            this.getTimeBookingCore = getTimeBookingCore;
        }

        #endregion

        #region public methods

        public async Task<TimeBookingDto> CreateTimeBookingAsync(CreateTimeBookingDto timeBooking, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBooking);

            // If any check or the write throws, no event is published.
            TimeBookingDto result = await CreateTimeBookingWithoutInformingObserversAsync(timeBooking, cancellationToken);

            InformObservers(ChangedEventType.Added, result);

            return result;
        }

        /// <summary>
        /// Shared by the single and batch paths, so a batch can record each item's result and
        /// publish one combined event.
        /// </summary>
        private async Task<TimeBookingDto> CreateTimeBookingWithoutInformingObserversAsync(CreateTimeBookingDto timeBooking, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBooking);

            // Unsupported timestamps throw before any account lookup.
            SupportedLimits.CheckIsTimeBookingTimestampSupported(timeBooking.CalculationTimestamp);

            await CheckIsTimeAccountOpenedAtBookingTimeStampAsync(timeBooking, cancellationToken);

            return await timeBookingDataAccessor.CreateTimeBookingAsync(timeBooking, cancellationToken);
        }

        public async Task<TimeBookingDto> CreateSupplementedTimeBookingAsync(CreateTimeBookingDto timeBooking, bool staffIsCreatorOfBooking, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBooking);

            SupportedLimits.CheckIsTimeBookingTimestampSupported(timeBooking.CalculationTimestamp);

            // The checks run outside the transaction; only the writes below run inside it.
            await CheckIsTimeAccountOpenedAtBookingTimeStampAsync(timeBooking, cancellationToken);

            TimeBookingDto creationResult = await CreateSupplementedTimeBookingWithTransactionAsync(timeBooking, staffIsCreatorOfBooking, cancellationToken);

            InformObservers(ChangedEventType.Added, creationResult);

            return creationResult;
        }

        private Task<TimeBookingDto> CreateSupplementedTimeBookingWithTransactionAsync(CreateTimeBookingDto timeBooking, bool staffIsCreatorOfBooking, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBooking);

            SupportedLimits.CheckIsTimeBookingTimestampSupported(timeBooking.CalculationTimestamp);

            // Create and both flag updates run in one ReadCommitted transaction.
            return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransactionAsync(async () =>
                {
                    TimeBookingDto createdTimeBooking = await timeBookingDataAccessor.CreateTimeBookingAsync(timeBooking, cancellationToken);

                    await timeBookingDataAccessor.SetIsTimeBookingIsSupplementedAsync(createdTimeBooking.Id, true, cancellationToken);

                    // The DTO returned by the last setter is returned, not the one from the create
                    // call.
                    createdTimeBooking = await timeBookingDataAccessor.SetIsTimeBookingIsStaffCreatorOfBookingAsync(createdTimeBooking.Id, staffIsCreatorOfBooking, cancellationToken);

                    return createdTimeBooking;
                });
        }

        /// <summary>
        /// A closed account found by the upfront check throws for the whole batch before anything
        /// is written. After that, items that fail on their own are recorded and the rest are still
        /// created.
        /// </summary>
        public async Task<IEnumerable<CreateTimeBookingResultDto>> CreateTimeBookingsAsync(IEnumerable<CreateTimeBookingDto> timeBookingsToCreate, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBookingsToCreate);

            await CheckIsTimeAccountOpenedAtBookingTimeStampsAsync(timeBookingsToCreate, cancellationToken);

            IEnumerable<CreateTimeBookingResultDto> creationResults = await CreateTimeBookingsWithTransactionAsync(timeBookingsToCreate, cancellationToken);

            // Only successful items become events; if every item fails, observers still receive an
            // empty list.
            IEnumerable<TimeBookingDto> createdTimeBookings = creationResults.Where(creationResult => creationResult.WasSuccessful).Select(creationResult => creationResult.CreatedTimeBooking).ToList();

            InformObservers(ChangedEventType.Added, createdTimeBookings);

            return creationResults;
        }

        private async Task<IEnumerable<CreateTimeBookingResultDto>> CreateTimeBookingsWithTransactionAsync(IEnumerable<CreateTimeBookingDto> timeBookingsToCreate, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBookingsToCreate);

            return await GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransactionAsync(async () =>
                {
                    // Each result is added before its attempt, so the list matches the input order
                    // and contains failed items too.
                    IList<CreateTimeBookingResultDto> creationResults = new List<CreateTimeBookingResultDto>();

                    foreach (CreateTimeBookingDto timeBookingToCreate in timeBookingsToCreate)
                    {
                        CreateTimeBookingResultDto result = new CreateTimeBookingResultDto
                        {
                            CreateDto = timeBookingToCreate
                        };
                        creationResults.Add(result);

                        TimeBookingDto createdTimeBooking;
                        try
                        {
                            // This repeats the account check for every item, not only the earliest
                            // one per staff.
                            createdTimeBooking = await CreateTimeBookingWithoutInformingObserversAsync(timeBookingToCreate, cancellationToken);
                        }
                        catch (Exception exception)
                        {
                            // The exception is stored and the loop continues, so it does not leave
                            // the transaction lambda. Example: three bookings where the second has
                            // an unsupported timestamp give results true, false (with exception),
                            // true, and two Added events.
                            result.WasSuccessful = false;
                            result.Exception = exception;
                            continue;
                        }

                        result.WasSuccessful = true;
                        result.CreatedTimeBooking = createdTimeBooking;
                    }

                    return creationResults;
                });
        }

        /// <summary>
        /// This runs without a transaction. The account must be open for the new staff at the new
        /// timestamp, and for the old staff at both the new and old timestamps. Example: moving
        /// staff A's booking from a closed day into an open one still throws.
        /// </summary>
        public async Task<TimeBookingDto> EditTimeBookingAsync(EditTimeBookingDto timeBookingToEdit, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBookingToEdit);
            SupportedLimits.CheckIsTimeBookingTimestampSupported(timeBookingToEdit.CalculationTimestamp);

            await CheckIsTimeAccountOfStaffOpenedAtTimeStampAsync(timeBookingToEdit.StaffId, timeBookingToEdit.CalculationTimestamp.DateTime, cancellationToken);

            TimeBookingDto oldTimeBooking = await timeBookingDataAccessor.GetTimeBookingAsync(timeBookingToEdit.Id, cancellationToken);
            // Deleted bookings stay read-only, whether changed by this method or by the
            // booking-type edit.
            if (oldTimeBooking.IsDeleted)
            {
                throw new DeletedTimeBookingCannotBeEditedException();
            }

            await CheckIsTimeAccountOfStaffOpenedAtTimeStampAsync(oldTimeBooking.StaffId, timeBookingToEdit.CalculationTimestamp.DateTime, cancellationToken);
            await CheckIsTimeAccountOfStaffOpenedAtTimeStampAsync(oldTimeBooking.StaffId, oldTimeBooking.CalculationTimestamp.DateTime, cancellationToken);

            TimeBookingDto editedTimeBooking = await timeBookingDataAccessor.EditTimeBookingAsync(timeBookingToEdit, cancellationToken);
            // The returned DTO comes from setting the edited flag, not from the edit call.
            editedTimeBooking = await timeBookingDataAccessor.SetIsTimeBookingIsEditedAsync(editedTimeBooking.Id, true, cancellationToken);

            // One event is published that carries both the new and the previous state.
            InformObserversAboutEditedTimeBooking(editedTimeBooking, oldTimeBooking);

            return editedTimeBooking;
        }

        /// <summary>
        /// The timestamp does not change here, so only the old timestamp is checked. The read,
        /// check, writes and the queuing of observer notifications all happen inside the
        /// transaction lambda.
        /// </summary>
        public Task<TimeBookingDto> EditBookingTypeOfTimeBookingAsync(long timeBookingId, BookingType bookingType, CancellationToken cancellationToken = default)
        {
            return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransactionAsync(async () =>
                {
                    TimeBookingDto oldTimeBooking = await timeBookingDataAccessor.GetTimeBookingAsync(timeBookingId, cancellationToken);
                    if (oldTimeBooking.IsDeleted)
                    {
                        throw new DeletedTimeBookingCannotBeEditedException();
                    }

                    await CheckIsTimeAccountOfStaffOpenedAtTimeStampAsync(oldTimeBooking.StaffId, oldTimeBooking.CalculationTimestamp.DateTime, cancellationToken);

                    TimeBookingDto editedTimeBooking = await timeBookingDataAccessor.EditBookingTypeOfTimeBookingAsync(timeBookingId, bookingType, cancellationToken);
                    editedTimeBooking = await timeBookingDataAccessor.SetIsTimeBookingIsEditedAsync(editedTimeBooking.Id, true, cancellationToken);

                    InformObserversAboutEditedTimeBooking(editedTimeBooking, oldTimeBooking);

                    return editedTimeBooking;
                });
        }

        /// <summary>
        /// Deletion only sets the IsDeleted flag. A booking that is already deleted is returned
        /// unchanged and no event is published.
        /// </summary>
        public async Task<TimeBookingDto> DeleteTimeBookingAsync(long timeBookingId, CancellationToken cancellationToken = default)
        {
            TimeBookingDto timeBookingToDelete = await getTimeBookingCore.GetTimeBookingAsync(timeBookingId, cancellationToken);

            if (timeBookingToDelete.IsDeleted)
            {
                return timeBookingToDelete;
            }

            // This goes through the editability query, which reads the booking a second time.
            if ((await GetTimeBookingEditabilityWithReasonsAsync(timeBookingId, cancellationToken)).IsNotManipulableBecauseOfClosedTimeAccount)
            {
                throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException();
            }

            TimeBookingDto deletedTimeBooking = await timeBookingDataAccessor.SetIsTimeBookingIsDeletedAsync(timeBookingId, true, cancellationToken);

            InformObservers(ChangedEventType.Deleted, deletedTimeBooking);

            return deletedTimeBooking;
        }

        public async Task<ObjectManipulabilityDto> GetTimeBookingEditabilityWithReasonsAsync(long timeBookingId, CancellationToken cancellationToken = default)
        {
            // The DateFrame covers the single day of RelevantTimestamp, while the open checks use
            // CalculationTimestamp.
            TimeBookingDto timeBooking = await getTimeBookingCore.GetTimeBookingAsync(timeBookingId, cancellationToken);

            return await timeAccountCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
              new DateFrame(timeBooking.RelevantTimestamp.DateTime.ToItensoDate()), timeBooking.Staff.Id, cancellationToken);
        }

        /// <summary>
        /// Computed exactly like editability: same booking read, same one-day frame, same staff.
        /// </summary>
        public async Task<ObjectManipulabilityDto> GetTimeBookingRemovabilityWithReasonsAsync(long timeBookingId, CancellationToken cancellationToken = default)
        {
            TimeBookingDto timeBooking = await getTimeBookingCore.GetTimeBookingAsync(timeBookingId, cancellationToken);

            return await timeAccountCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
              new DateFrame(timeBooking.RelevantTimestamp.DateTime.ToItensoDate()), timeBooking.Staff.Id, cancellationToken);
        }

        #endregion

        #region IObservable Implementation

        /// <summary>
        /// The list belongs to this instance, and Subscribe skips an observer that is already in
        /// it.
        /// </summary>
        private readonly List<IObserver<IList<TimeBookingChangedEvent>>> observers = new List<IObserver<IList<TimeBookingChangedEvent>>>();

        /// <summary>
        /// The disposables returned by Subscribe are discarded, so these subscriptions cannot be
        /// ended through them.
        /// </summary>
        public void SubscribeMany(IObserver<IList<TimeBookingChangedEvent>>[] observers)
        {
            foreach (IObserver<IList<TimeBookingChangedEvent>> observer in observers)
            {
                Subscribe(observer);
            }
        }

        public IDisposable Subscribe(IObserver<IList<TimeBookingChangedEvent>> observer)
        {
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }

            // The unsubscriber receives the live list together with the observer.
            return new Unsubscriber<IList<TimeBookingChangedEvent>>(observers, observer);
        }

        private void InformObservers(ChangedEventType changedEvent, TimeBookingDto timeBooking)
        {
            // A null booking produces an empty event list, which observers still receive.
            InformObservers(changedEvent, new TimeBookingDto[] { timeBooking });
        }

        private void InformObservers(ChangedEventType changedEvent, IEnumerable<TimeBookingDto> timeBookings)
        {
            // Null bookings are filtered out. The event list is built once and shared by all
            // observers.
            IList<TimeBookingChangedEvent> timeBookingChangedEvents =
              timeBookings.Where(x => x != null).Select(x => new TimeBookingChangedEvent(changedEvent, x)).ToList();

            foreach (IObserver<IList<TimeBookingChangedEvent>> observer in observers)
            {
                // The foreach variable is fresh for each iteration, so each queued lambda calls
                // its own observer.
                DefaultTaskScheduler.StartNew(() => observer.OnNext(timeBookingChangedEvents), "observer pattern for time bookings");
            }
        }

        private void InformObserversAboutEditedTimeBooking(TimeBookingDto timeBooking, TimeBookingDto editedTimeBooking)
        {
            // One event is built from both states and sent to every observer as a one-item list.
            IList<TimeBookingChangedEvent> timeBookingChangedEvents = new TimeBookingChangedEvent(timeBooking, editedTimeBooking).ToEnumerable().ToList();

            foreach (IObserver<IList<TimeBookingChangedEvent>> observer in observers)
            {
                DefaultTaskScheduler.StartNew(() => observer.OnNext(timeBookingChangedEvents), "observer pattern for edited time bookings");
            }
        }

        #endregion

        private async Task CheckIsTimeAccountOpenedAtBookingTimeStampAsync(CreateTimeBookingDto timeBooking, CancellationToken cancellationToken = default)
        {
            // A null booking is skipped without any check.
            if (timeBooking != null)
            {
                await timeAccountCore.CheckIsTimeAccountOpenedAtTimestampAsync(
                  timeBooking.StaffId, timeBooking.CalculationTimestamp.DateTime, cancellationToken);
            }
        }

        private async Task CheckIsTimeAccountOpenedAtBookingTimeStampsAsync(IEnumerable<CreateTimeBookingDto> timeBookings, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBookings);

            // Only each staff's earliest booking is checked. Example: staff 5 with bookings on the
            // 3rd and 10th has only the 3rd checked here. Every booking is checked again during
            // creation.
            foreach (IGrouping<long, CreateTimeBookingDto> bookingsOfOneStaff in timeBookings.GroupBy(t => t.StaffId))
            {
                // Groups are never empty, so FirstOrDefault always yields a booking here.
                await CheckIsTimeAccountOpenedAtBookingTimeStampAsync(bookingsOfOneStaff.OrderBy(t => t.CalculationTimestamp).FirstOrDefault(), cancellationToken);
            }
        }

        private async Task CheckIsTimeAccountOfStaffOpenedAtTimeStampAsync(long staffId, DateTime timestamp, CancellationToken cancellationToken = default)
        {
            await timeAccountCore.CheckIsTimeAccountOpenedAtTimestampAsync(staffId, timestamp, cancellationToken);
        }
    }
}
