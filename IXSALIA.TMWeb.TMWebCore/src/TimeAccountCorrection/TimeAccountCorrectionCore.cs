/*
 * Acts as the business layer for manual and automatic time account corrections of staff. It turns
 * year, month and day filters into date frames, checks dates and time account state, hands storage
 * to the correction data accessor and publishes change events. Reads mostly pass straight to the
 * accessor after null and supported-date checks; contract month definitions from the contract
 * analysis core are used when a month or year must be mapped to working days. Writes follow a
 * fixed order: check the input, confirm through the time account core that each affected working
 * day lies in an open time account, persist, then notify. Variable and fixed corrections each keep
 * their own observer list, and each observer is notified through its own scheduled task carrying a
 * one-element event list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.TimeAccount;
using IXSALIA.TMWeb.TMWebException.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.TimeAccountCorrection
{
    /// <summary>
    /// Implements the core interface and is the observable source for both variable and fixed
    /// correction change events, with a separate observer list for each event kind.
    /// </summary>
    public class TimeAccountCorrectionCore : ITimeAccountCorrectionCore,
        ITMWebObservable<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>,
        IObservable<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>,
        ITMWebObservable<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>,
        IObservable<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>
    {
        /// <summary>
        /// Observers of variable correction events. Subscribe adds each observer at most once, and
        /// InformVariableTimeAccountCorrectionSubscribers walks this list after every create, edit
        /// or delete that returns a correction.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>>
            variableTimeAccountCorrectionsObservers =
                new List<IObserver<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>>();

        /// <summary>
        /// Observers of fixed correction events, kept apart from the variable list so a subscriber
        /// only receives the event type it registered for.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>>
            fixedTimeAccountCorrectionsObservers =
                new List<IObserver<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>>();

        /// <summary>
        /// Persistence gateway; every read and write in this class ends in a call on this accessor.
        /// </summary>
        private readonly ITimeAccountCorrectionDataAccessor timeAccountCorrectionDataAccessor;
        /// <summary>
        /// Wrapped in Lazy, so the time account core is resolved only on the first use of the
        /// TimeAccountCore property, not when this class is constructed.
        /// </summary>
        private readonly Lazy<ITimeAccountManagementCore> lazyTimeAccountCore;
        /// <summary>
        /// Also resolved lazily; only month and year mapping and month-based fixed lookups use it.
        /// </summary>
        private readonly Lazy<IContractAnalysisCore> lazyContractAnalysisCore;
        private ITimeAccountManagementCore TimeAccountCore => lazyTimeAccountCore.Value;
        private IContractAnalysisCore ContractAnalysisCore => lazyContractAnalysisCore.Value;

        public TimeAccountCorrectionCore(ITimeAccountCorrectionDataAccessor timeAccountCorrectionDataAccessor,
            Lazy<ITimeAccountManagementCore> lazyTimeAccountCore, Lazy<IContractAnalysisCore> lazyContractAnalysisCore)
        {
            this.timeAccountCorrectionDataAccessor = timeAccountCorrectionDataAccessor;
            this.lazyTimeAccountCore = lazyTimeAccountCore;
            this.lazyContractAnalysisCore = lazyContractAnalysisCore;
        }

        /// <summary>
        /// Passes the staff ids, frame and token to the accessor unchanged, with no null or
        /// supported-date check in this method.
        /// </summary>
        public Task<CalculationTimeAccountCorrectionsDto> GetCalculationTimeAccountCorrectionsOfStaffOnWorkingDaysAsync(
            IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = new())
        {
            return timeAccountCorrectionDataAccessor.GetCalculationTimeAccountCorrectionsOfStaffOnWorkingDaysAsync(
                staffIds, workingDays, cancellationToken);
        }

        /// <summary>
        /// Synchronous pass-through; unlike the year/month/day overload below, the caller supplies
        /// the date frame directly.
        /// </summary>
        public TimeAccountCorrectionsDto GetTimeAccountCorrections(IEnumerable<long> staffIds, IDateFrame workingDays)
        {
            return timeAccountCorrectionDataAccessor.GetTimeAccountCorrectionsOfStaffOnWorkingDays(staffIds,
                workingDays);
        }

        /// <summary>
        /// Builds the frame through GetDateFrameForFilterAsync for a single staff id and takes that
        /// id's entry. A year-only filter therefore covers calendar 1 January to 31 December here,
        /// while a month filter uses the staff member's contract month definition.
        /// </summary>
        public async Task<TimeAccountCorrectionsDto> GetTimeAccountCorrectionsAsync(long staffId, int year,
            YearMonth? month = null, int? day = null, CancellationToken cancellationToken = new())
        {
            var dateFrameForFilter = (await GetDateFrameForFilterAsync(staffId.ToEnumerable(), year, month, day,
                cancellationToken))[staffId];

            return timeAccountCorrectionDataAccessor.GetTimeAccountCorrectionsOfStaffOnWorkingDays(
                staffId.ToEnumerable(), dateFrameForFilter);
        }

        /// <summary>
        /// Resolves a year, a month or a single day into a working-day range, then delegates to the
        /// date-range overload. A day without a month is rejected before any lookup; with both set,
        /// the range is that single day.
        /// </summary>
        public async Task<IEnumerable<VariableTimeAccountCorrectionDto>> GetVariableTimeAccountCorrectionsAsync(
            long staffId, int year, YearMonth? month = null, int? day = null,
            CancellationToken cancellationToken = new())
        {
            if (!month.HasValue && day.HasValue) throw new
                TimeAccountCorrectionDayAndMonthMustBeSetForDayFilteringException();

            Date firstWorkingDay;
            Date lastWorkingDay;

            if (month.HasValue && day.HasValue)
            {
                firstWorkingDay = new Date(year, (int)month.Value, day.Value);
                lastWorkingDay = firstWorkingDay;
            }
            else if (month.HasValue && !day.HasValue)
            {
                // Month only: the range is the staff member's evaluation month definition, whose
                // first and last day come from the contract analysis core rather than from the
                // calendar month.
                var calculationMonth = new CalculationMonthDto(year, month.Value, MonthType.EvaluationMonth);

                var monthDefinition =
                    await ContractAnalysisCore.GetMonthDefinitionAsync(calculationMonth, staffId, cancellationToken);

                firstWorkingDay = monthDefinition.FirstDayOfMonth;
                lastWorkingDay = monthDefinition.LastDayOfMonth;
            }
            else
            {
                // Year only: the range runs from the first day of the January definition to the
                // last day of the December definition. It follows contract months and so can
                // differ from the calendar year used by GetDateFrameForFilterAsync.
                var januaryAsCalculationMonth = new CalculationMonthDto(year, YearMonth.January,
                    MonthType.EvaluationMonth);

                var decemberAsCalculationMonth = new CalculationMonthDto(year, YearMonth.December,
                    MonthType.EvaluationMonth);

                var januaryAsMonthDefinition = await ContractAnalysisCore.GetMonthDefinitionAsync(
                    januaryAsCalculationMonth, staffId, cancellationToken);

                var decemberAsMonthDefinition = await ContractAnalysisCore.GetMonthDefinitionAsync(
                    decemberAsCalculationMonth, staffId, cancellationToken);

                firstWorkingDay = januaryAsMonthDefinition.FirstDayOfMonth;
                lastWorkingDay = decemberAsMonthDefinition.LastDayOfMonth;
            }

            // The date-range overload also checks both bounds against the supported evaluation
            // limits.
            return await GetVariableTimeAccountCorrectionsAsync(staffId, firstWorkingDay, lastWorkingDay,
                cancellationToken);
        }

        /// <summary>
        /// Both bounds are checked against SupportedLimits before the frame is built, so an
        /// unsupported date fails here and never reaches the accessor.
        /// </summary>
        public Task<IEnumerable<VariableTimeAccountCorrectionDto>> GetVariableTimeAccountCorrectionsAsync(long staffId,
            Date firstWorkingDay, Date lastWorkingDay, CancellationToken cancellationToken = new())
        {
            SupportedLimits.CheckIsEvaluationDateSupported(firstWorkingDay);
            SupportedLimits.CheckIsEvaluationDateSupported(lastWorkingDay);

            var workingDays = new DateFrame(firstWorkingDay, lastWorkingDay);

            return timeAccountCorrectionDataAccessor.GetVariableTimeAccountCorrectionsAsync(staffId, workingDays,
                cancellationToken);
        }

        /// <summary>
        /// Multi-staff variant; it also rejects a null staff id collection before the date checks.
        /// </summary>
        public Task<IEnumerable<VariableTimeAccountCorrectionDto>> GetVariableTimeAccountCorrectionsAsync(
            IEnumerable<long> staffIds, Date firstWorkingDay, Date lastWorkingDay, CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(staffIds);
            SupportedLimits.CheckIsEvaluationDateSupported(firstWorkingDay);
            SupportedLimits.CheckIsEvaluationDateSupported(lastWorkingDay);

            var workingDays = new DateFrame(firstWorkingDay, lastWorkingDay);

            return timeAccountCorrectionDataAccessor.GetVariableTimeAccountCorrectionsAsync(staffIds, workingDays,
                cancellationToken);
        }

        /// <summary>
        /// Lookup by id passed straight through; the result type allows null.
        /// </summary>
        public Task<VariableTimeAccountCorrectionDto?> GetVariableTimeAccountCorrectionAsync(
            long variableTimeAccountCorrectionId, CancellationToken cancellationToken = new())
        {
            return timeAccountCorrectionDataAccessor.GetVariableTimeAccountCorrectionAsync(
                variableTimeAccountCorrectionId, cancellationToken);
        }

        /// <summary>
        /// Creation order matters. Input and date are checked, and the working day must lie in an
        /// open time account, before anything is stored; subscribers hear about the correction only
        /// after the accessor has returned it.
        /// </summary>
        public async Task<VariableTimeAccountCorrectionDto> CreateVariableTimeAccountCorrectionAsync(
            VariableTimeAccountCorrectionDto timeAccountCorrectionToCreate, CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(timeAccountCorrectionToCreate);
            SupportedLimits.CheckIsEvaluationDateSupported(timeAccountCorrectionToCreate.WorkingDay);

            await CheckIsTimeAccountOpenedAtWorkingDayAsync(timeAccountCorrectionToCreate.StaffId,
                timeAccountCorrectionToCreate.WorkingDay, cancellationToken);

            var createdTimeAccountCorrection =
                await timeAccountCorrectionDataAccessor.CreateVariableTimeAccountCorrectionAsync(
                    timeAccountCorrectionToCreate, cancellationToken);

            // The event carries the DTO returned by the accessor, not the input object.
            InformVariableTimeAccountCorrectionSubscribers(ChangedEventType.Added, createdTimeAccountCorrection);

            return createdTimeAccountCorrection;
        }

        /// <summary>
        /// Editing checks the open time account twice: once for the requested working day and once
        /// for the stored working day. A correction therefore can be neither moved into nor out of
        /// a closed time account range.
        /// </summary>
        public async Task<VariableTimeAccountCorrectionDto> EditVariableTimeAccountCorrectionAsync(
            VariableTimeAccountCorrectionDto timeAccountCorrectionToEdit, CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(timeAccountCorrectionToEdit);
            SupportedLimits.CheckIsEvaluationDateSupported(timeAccountCorrectionToEdit.WorkingDay);

            await CheckIsTimeAccountOpenedAtWorkingDayAsync(timeAccountCorrectionToEdit.StaffId,
                timeAccountCorrectionToEdit.WorkingDay, cancellationToken);

            // Read before the accessor edit so that the second check uses the stored staff and
            // working day, not the requested ones.
            var previousTimeAccountCorrection =
                await GetVariableTimeAccountCorrectionAsync(timeAccountCorrectionToEdit.Id, cancellationToken);

            await CheckIsTimeAccountOpenedAtWorkingDayAsync(previousTimeAccountCorrection.StaffId,
                previousTimeAccountCorrection.WorkingDay, cancellationToken);

            var editedTimeAccountCorrection =
                await timeAccountCorrectionDataAccessor.EditVariableTimeAccountCorrectionAsync(
                    timeAccountCorrectionToEdit, cancellationToken);

            InformVariableTimeAccountCorrectionSubscribers(ChangedEventType.Edited, editedTimeAccountCorrection);

            return editedTimeAccountCorrection;
        }

        /// <summary>
        /// Deletion is gated by the editability query. Only the closed time account reason blocks
        /// it here; other reasons in the returned DTO are not consulted.
        /// </summary>
        public async Task<VariableTimeAccountCorrectionDto> DeleteVariableTimeAccountCorrectionAsync(
            long timeAccountCorrectionId, CancellationToken cancellationToken = new())
        {
            var objectManipulabilityDto =
                await GetVariableTimeAccountCorrectionEditabilityWithReasonsAsync(timeAccountCorrectionId,
                    cancellationToken);

            if (objectManipulabilityDto.IsNotManipulableBecauseOfClosedTimeAccount)
                throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException();

            var deletedTimeAccountCorrection =
                await timeAccountCorrectionDataAccessor.DeleteVariableTimeAccountCorrectionAsync(
                    timeAccountCorrectionId, cancellationToken);

            // The Deleted event carries the correction returned by the accessor; a null result
            // sends no event.
            InformVariableTimeAccountCorrectionSubscribers(ChangedEventType.Deleted, deletedTimeAccountCorrection);

            return deletedTimeAccountCorrection;
        }

        /// <summary>
        /// Loads the correction, then asks the time account core about a one-day frame on its
        /// working day for its staff member. The returned DTO carries the reasons.
        /// </summary>
        public async Task<ObjectManipulabilityDto> GetVariableTimeAccountCorrectionEditabilityWithReasonsAsync(
            long variableTimeAccountCorrectionId, CancellationToken cancellationToken = new())
        {
            var variableTimeAccountCorrection =
                await GetVariableTimeAccountCorrectionAsync(variableTimeAccountCorrectionId, cancellationToken);

            var manipulability =
                await TimeAccountCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
                    new DateFrame(variableTimeAccountCorrection.WorkingDay), variableTimeAccountCorrection.StaffId,
                    cancellationToken);

            return manipulability;
        }

        /// <summary>
        /// Runs the same one-day manipulability query as the editability method, so both give the
        /// same answer for a given correction.
        /// </summary>
        public async Task<ObjectManipulabilityDto> GetVariableTimeAccountCorrectionRemovabilityWithReasonsAsync(
            long variableTimeAccountCorrectionId, CancellationToken cancellationToken = new())
        {
            var variableTimeAccountCorrection =
                await GetVariableTimeAccountCorrectionAsync(variableTimeAccountCorrectionId, cancellationToken);

            var manipulability =
                await TimeAccountCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
                    new DateFrame(variableTimeAccountCorrection.WorkingDay), variableTimeAccountCorrection.StaffId,
                    cancellationToken);

            return manipulability;
        }

        /// <summary>
        /// Registers each observer through Subscribe. The returned unsubscribers are discarded, so
        /// this call gives the caller no handle to remove them.
        /// </summary>
        public void SubscribeManyVariableTimeAccountCorrectionChangedEventObservers(
            IObserver<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>[] observers)
        {
            foreach (var observer in observers) Subscribe(observer);
        }

        /// <summary>
        /// Same behaviour as the method above, under the observable interface's name.
        /// </summary>
        public void SubscribeMany(IObserver<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>[] observers)
        {
            foreach (var observer in observers) Subscribe(observer);
        }

        /// <summary>
        /// The Contains check keeps the list free of duplicates, so subscribing the same observer
        /// twice still yields one notification per event. An Unsubscriber over the shared list is
        /// returned in either case.
        /// </summary>
        public IDisposable Subscribe(IObserver<IEnumerable<VariableTimeAccountCorrectionChangedEvent>> observer)
        {
            if (!variableTimeAccountCorrectionsObservers.Contains(observer))
                variableTimeAccountCorrectionsObservers.Add(observer);
            return new Unsubscriber<IEnumerable<VariableTimeAccountCorrectionChangedEvent>>(
                variableTimeAccountCorrectionsObservers, observer);
        }

        /// <summary>
        /// A null correction is ignored, so a write that yields no object sends no event.
        /// </summary>
        private void InformVariableTimeAccountCorrectionSubscribers(ChangedEventType changedEvent,
            VariableTimeAccountCorrectionDto? timeAccountCorrection)
        {
            if (timeAccountCorrection == null) return;

            // Materialized with ToList, so every observer receives the same one-element list and
            // no observer re-runs the enumeration.
            IEnumerable<VariableTimeAccountCorrectionChangedEvent> variableTimeAccountCorrectionChangedEvents =
                new VariableTimeAccountCorrectionChangedEvent(changedEvent, timeAccountCorrection)
                    .ToEnumerable().ToList();

            // Each OnNext is started as its own labelled task through DefaultTaskScheduler instead
            // of being called inline. The started tasks are not awaited here, so the write returns
            // without waiting for observers.
            foreach (var observer in variableTimeAccountCorrectionsObservers)
            {
                DefaultTaskScheduler.StartNew(() =>
                {
                    observer.OnNext(variableTimeAccountCorrectionChangedEvents);
                }, "observer pattern for variable time account corrections");
            }
        }

        /// <summary>
        /// Looks up a one-day frame and resolves the number of hits. Zero hits give null, exactly
        /// one is returned via Single, and more are logged before the first is returned. For
        /// example, three matches on one date log a warning naming the count 3, the staff id and
        /// the date, then return the first in accessor order.
        /// </summary>
        public async Task<FixedTimeAccountCorrectionDto?> GetFixedTimeAccountCorrectionOnDateAsync(long staffId,
            Date date, CancellationToken cancellationToken = new())
        {
            var fixedTimeAccountCorrections = await GetFixedTimeAccountCorrectionsAsync(staffId, new DateFrame(date)
                , cancellationToken);

            var correctionCount = fixedTimeAccountCorrections.Count();

            if (correctionCount == 0)
                return null;

            if (correctionCount == 1)
                return fixedTimeAccountCorrections.Single();

            logger.Warn(
                $"{correctionCount} fixed time account corrections are assigned to staff {staffId} on {date}");

            return fixedTimeAccountCorrections.First();
        }

        /// <summary>
        /// Maps the calculation month to the staff member's month definition, so the frame is that
        /// contract month's range rather than a calendar month.
        /// </summary>
        public async Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsInMonthAsync(
            long staffId, CalculationMonthDto month, CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(month);

            var monthDefinition =
                await ContractAnalysisCore.GetMonthDefinitionAsync(month, staffId, cancellationToken);

            return await GetFixedTimeAccountCorrectionsAsync(staffId, monthDefinition.ToDateFrame(),
                cancellationToken);
        }

        /// <summary>
        /// Uses the frame the Eq3Year produces itself; no month definitions are consulted.
        /// </summary>
        public Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsInYearAsync(
            long staffId, Eq3Year year, CancellationToken cancellationToken = new())
        {
            return GetFixedTimeAccountCorrectionsAsync(staffId, year.ToDateFrame(), cancellationToken);
        }

        /// <summary>
        /// Single-staff lookup over any frame. The on-date and month lookups in this class funnel
        /// into it.
        /// </summary>
        public async Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsAsync(
            long staffId, IDateFrame dates, CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(dates);

            return await timeAccountCorrectionDataAccessor.GetFixedTimeAccountCorrectionsAsync(staffId, dates,
                cancellationToken);
        }

        /// <summary>
        /// Checks both the staff id collection and the frame for null before querying.
        /// </summary>
        public Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsAsync(
            IEnumerable<long> staffIds, IDateFrame dates, CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(staffIds, dates);

            return timeAccountCorrectionDataAccessor.GetFixedTimeAccountCorrectionsAsync(staffIds, dates,
                cancellationToken);
        }

        public Task<FixedTimeAccountCorrectionDto?> GetFixedTimeAccountCorrectionAsync(long timeAccountCorrectionId,
            CancellationToken cancellationToken = new())
        {
            return timeAccountCorrectionDataAccessor.GetFixedTimeAccountCorrectionAsync(timeAccountCorrectionId,
                cancellationToken);
        }

        /// <summary>
        /// Existence check used by fixed creation before anything is written.
        /// </summary>
        public Task<bool> IsFixedTimeAccountCorrectionExistingOnDateForStaffAsync(long staffId, Date date,
            CancellationToken cancellationToken = new())
        {
            return timeAccountCorrectionDataAccessor.IsFixedTimeAccountCorrectionExistingOnDateForStaffAsync(staffId,
                date, cancellationToken);
        }

        /// <summary>
        /// Fixed corrections are unique per staff member and working day at creation. An existing
        /// one on that date raises FixedTimeAccountCorrectionIsAlreadyExistingOnDateException
        /// before the open time account check and before anything is stored.
        /// </summary>
        public async Task<FixedTimeAccountCorrectionDto> CreateFixedTimeAccountCorrectionAsync(
            CreateFixedTimeAccountCorrectionDto timeAccountCorrectionToCreate,
            CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(timeAccountCorrectionToCreate);
            SupportedLimits.CheckIsEvaluationDateSupported(timeAccountCorrectionToCreate.WorkingDay);

            if (await IsFixedTimeAccountCorrectionExistingOnDateForStaffAsync(timeAccountCorrectionToCreate.StaffId,
                timeAccountCorrectionToCreate.WorkingDay, cancellationToken))
                throw new FixedTimeAccountCorrectionIsAlreadyExistingOnDateException();

            await CheckIsTimeAccountOpenedAtWorkingDayAsync(timeAccountCorrectionToCreate.StaffId,
                timeAccountCorrectionToCreate.WorkingDay, cancellationToken);

            var createdTimeAccountCorrection =
                await timeAccountCorrectionDataAccessor.CreateFixedTimeAccountCorrectionAsync(
                    timeAccountCorrectionToCreate, cancellationToken);

            InformFixedTimeAccountCorrectionSubscribers(ChangedEventType.Added, createdTimeAccountCorrection);

            return createdTimeAccountCorrection;
        }
        
        /// <summary>
        /// As with variable edits, both the requested and the stored working day must lie in an
        /// open time account. The stored state is kept so the event can carry two versions.
        /// </summary>
        public async Task<FixedTimeAccountCorrectionDto> EditFixedTimeAccountCorrectionAsync(
            EditFixedTimeAccountCorrectionDto timeAccountCorrectionToEdit,
            CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(timeAccountCorrectionToEdit);

            await CheckIsTimeAccountOpenedAtWorkingDayAsync(timeAccountCorrectionToEdit.StaffId,
                timeAccountCorrectionToEdit.WorkingDay, cancellationToken);

            var previousFixedTimeAccountCorrection =
                await GetFixedTimeAccountCorrectionAsync(timeAccountCorrectionToEdit.Id, cancellationToken);

            await CheckIsTimeAccountOpenedAtWorkingDayAsync(previousFixedTimeAccountCorrection.StaffId,
                previousFixedTimeAccountCorrection.WorkingDay, cancellationToken);

            var editedTimeAccountCorrection =
                await timeAccountCorrectionDataAccessor.EditFixedTimeAccountCorrectionAsync(
                    timeAccountCorrectionToEdit, cancellationToken);

            // Uses the two-object event constructor rather than the ChangedEventType-based one
            // used for variable edits.
            InformFixedTimeAccountCorrectionSubscribersAboutEdit(editedTimeAccountCorrection,
                previousFixedTimeAccountCorrection);

            return editedTimeAccountCorrection;
        }

        /// <summary>
        /// Mirrors variable deletion: blocked only when the closed time account reason is set, then
        /// persisted and announced as Deleted.
        /// </summary>
        public async Task<FixedTimeAccountCorrectionDto> DeleteFixedTimeAccountCorrectionAsync(
            long timeAccountCorrectionId, CancellationToken cancellationToken = new())
        {
            var fixedTimeAccountCorrectionEditability =
                await GetFixedTimeAccountCorrectionEditabilityWithReasonsAsync(timeAccountCorrectionId,
                    cancellationToken);

            if (fixedTimeAccountCorrectionEditability.IsNotManipulableBecauseOfClosedTimeAccount)
                throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException();

            var deletedTimeAccountCorrection =
                await timeAccountCorrectionDataAccessor.DeleteFixedTimeAccountCorrectionAsync(
                    timeAccountCorrectionId, cancellationToken);

            InformFixedTimeAccountCorrectionSubscribers(ChangedEventType.Deleted, deletedTimeAccountCorrection);

            return deletedTimeAccountCorrection;
        }

        /// <summary>
        /// Same one-day manipulability query as for variable corrections, applied to the fixed
        /// correction's working day and staff id.
        /// </summary>
        public async Task<ObjectManipulabilityDto> GetFixedTimeAccountCorrectionEditabilityWithReasonsAsync(
            long fixedTimeAccountCorrectionId, CancellationToken cancellationToken = new())
        {
            var fixedTimeAccountCorrection =
                await GetFixedTimeAccountCorrectionAsync(fixedTimeAccountCorrectionId, cancellationToken);

            var manipulability =
                await TimeAccountCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
                    new DateFrame(fixedTimeAccountCorrection.WorkingDay), fixedTimeAccountCorrection.StaffId,
                    cancellationToken);

            return manipulability;
        }

        /// <summary>
        /// Identical query to the fixed editability method above.
        /// </summary>
        public async Task<ObjectManipulabilityDto> GetFixedTimeAccountCorrectionRemovabilityWithReasonsAsync(
            long fixedTimeAccountCorrectionId, CancellationToken cancellationToken = new())
        {
            var fixedTimeAccountCorrection =
                await GetFixedTimeAccountCorrectionAsync(fixedTimeAccountCorrectionId, cancellationToken);

            var manipulability =
                await TimeAccountCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
                    new DateFrame(fixedTimeAccountCorrection.WorkingDay), fixedTimeAccountCorrection.StaffId,
                    cancellationToken);

            return manipulability;
        }

        /// <summary>
        /// Registers each observer through the fixed Subscribe overload; the returned unsubscribers
        /// are dropped.
        /// </summary>
        public void SubscribeManyFixedTimeAccountCorrectionChangedEventObservers(
            IObserver<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>[] observers)
        {
            foreach (var observer in observers) Subscribe(observer);
        }

        public void SubscribeMany(IObserver<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>[] observers)
        {
            foreach (var observer in observers) Subscribe(observer);
        }

        /// <summary>
        /// Duplicate observers are ignored by the Contains check, and the Unsubscriber is built
        /// over the fixed observer list.
        /// </summary>
        public IDisposable Subscribe(IObserver<IEnumerable<FixedTimeAccountCorrectionChangedEvent>> observer)
        {
            if (!fixedTimeAccountCorrectionsObservers.Contains(observer))
                fixedTimeAccountCorrectionsObservers.Add(observer);
            return new Unsubscriber<IEnumerable<FixedTimeAccountCorrectionChangedEvent>>(
                fixedTimeAccountCorrectionsObservers, observer);
        }

        /// <summary>
        /// Builds one event from the change type and correction, then starts one labelled task per
        /// fixed observer. A null correction sends nothing.
        /// </summary>
        private void InformFixedTimeAccountCorrectionSubscribers(ChangedEventType changedEvent,
            FixedTimeAccountCorrectionDto? timeAccountCorrection)
        {
            if (timeAccountCorrection == null) return;

            IEnumerable<FixedTimeAccountCorrectionChangedEvent> fixedTimeAccountCorrectionChangedEvents =
                new FixedTimeAccountCorrectionChangedEvent(changedEvent, timeAccountCorrection)
                    .ToEnumerable().ToList();

            foreach (var observer in fixedTimeAccountCorrectionsObservers)
            {
                DefaultTaskScheduler.StartNew(() =>
                {
                    observer.OnNext(fixedTimeAccountCorrectionChangedEvents);
                }, "observer pattern for fixed time account corrections");
            }
        }
        
        /// <summary>
        /// Sends a single event built from both corrections; if either is null, no event is sent at
        /// all.
        /// </summary>
        private void InformFixedTimeAccountCorrectionSubscribersAboutEdit(
            FixedTimeAccountCorrectionDto? timeAccountCorrection, FixedTimeAccountCorrectionDto? editedTimeAccountCorrection)
        {
            if (timeAccountCorrection == null || editedTimeAccountCorrection == null) return;

            IEnumerable<FixedTimeAccountCorrectionChangedEvent> fixedTimeAccountCorrectionChangedEvents =
                new FixedTimeAccountCorrectionChangedEvent(timeAccountCorrection, editedTimeAccountCorrection)
                    .ToEnumerable().ToList();

            foreach (var observer in fixedTimeAccountCorrectionsObservers)
            {
                DefaultTaskScheduler.StartNew(() =>
                {
                    observer.OnNext(fixedTimeAccountCorrectionChangedEvents);
                }, "observer pattern for edited fixed time account corrections");
            }
        }

        /// <summary>
        /// This class only reads automatic corrections. Each of the three automatic lookups checks
        /// the frame for null, then passes through to the accessor with no event.
        /// </summary>
        public Task<IEnumerable<AutoVariableTimeAccountCorrectionDto>> GetAutoVariableTimeAccountCorrectionsAsync(
            long staffId, IDateFrame dates, CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(dates);

            return timeAccountCorrectionDataAccessor.GetAutoVariableTimeAccountCorrectionsAsync(staffId, dates,
                cancellationToken);
        }

        /// <summary>
        /// Same pass-through pattern, for automatic fixed corrections.
        /// </summary>
        public Task<IEnumerable<AutoFixedTimeAccountCorrectionDto>> GetAutoFixedTimeAccountCorrectionsAsync(
            long staffId, IDateFrame dates, CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(dates);

            return timeAccountCorrectionDataAccessor.GetAutoFixedTimeAccountCorrectionsAsync(staffId, dates,
                cancellationToken);
        }

        /// <summary>
        /// Same pass-through pattern, for automatic included overtime corrections.
        /// </summary>
        public Task<IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto>>
            GetAutoIncludedOvertimeTimeAccountCorrectionsAsync(long staffId, IDateFrame dates,
                CancellationToken cancellationToken = new())
        {
            CheckUtils.EnsureNotNull(dates);

            return timeAccountCorrectionDataAccessor.GetAutoIncludedOvertimeTimeAccountCorrectionsAsync(staffId, dates,
                cancellationToken);
        }

        /// <summary>
        /// Returns one frame per staff id. The three flags cover every combination except a day
        /// without a month, which falls through to the exception at the end. Duplicate staff ids
        /// make ToDictionary or Add throw, because dictionary keys must be unique.
        /// </summary>
        private async Task<IDictionary<long, IDateFrame>> GetDateFrameForFilterAsync(IEnumerable<long> staffIds, int year,
            YearMonth? month = null, int? day = null, CancellationToken cancellationToken = new())
        {
            var completeFilter = month.HasValue && day.HasValue;
            var yearMonthFilter = month.HasValue && !day.HasValue;
            var onlyYearFilter = !month.HasValue && !day.HasValue;

            if (completeFilter)
            {
                // Month and day: every staff id maps to the same single-day frame instance.
                var date = new Date(year, (int)month!.Value, day!.Value);
                IDateFrame dates = new DateFrame(date);

                return staffIds.ToDictionary(x => x, _ => dates);
            }

            if (yearMonthFilter)
            {
                var monthAsCalculationMonth = new CalculationMonthDto(year, month!.Value,
                    MonthType.EvaluationMonth);

                // One batch call covers all staff. Each requested id is then read with the
                // indexer, so the returned dictionary needs an entry for every id.
                var monthDefinitions =
                    await ContractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(monthAsCalculationMonth,
                        staffIds,
                        cancellationToken);

                var dateFrames = new Dictionary<long, IDateFrame>();

                foreach (var staffId in staffIds)
                {
                    var monthDefinition = monthDefinitions[staffId];

                    var firstWorkingDay = monthDefinition.FirstDayOfMonth;
                    var lastWorkingDay = monthDefinition.LastDayOfMonth;

                    IDateFrame dates = new DateFrame(firstWorkingDay, lastWorkingDay);

                    dateFrames.Add(staffId, dates);
                }

                return dateFrames;
            }

            if (onlyYearFilter)
            {
                // Year only: calendar 1 January to 31 December, shared by all staff. This differs
                // from the month-definition-based year range in
                // GetVariableTimeAccountCorrectionsAsync.
                IDateFrame yearAsDateFrame = new DateFrame(new Date(year, 1, 1), new Date(year, 12, 31));
                return staffIds.ToDictionary(x => x, _ => yearAsDateFrame);
            }

            // Reached only when a day is given without a month.
            throw new TimeAccountCorrectionDayAndMonthMustBeSetForDayFilteringException();
        }

        /// <summary>
        /// Has no result, so it can only stop a write through the called time account core method
        /// throwing.
        /// </summary>
        private async Task CheckIsTimeAccountOpenedAtWorkingDayAsync(long staffId, Date workingDay,
            CancellationToken cancellationToken = new())
        {
            await TimeAccountCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(staffId, workingDay,
                cancellationToken);
        }

        /// <summary>
        /// One static logger shared by all instances; used for the warning about several fixed
        /// corrections on one date.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<TimeAccountCorrectionCore>();
    }
}
