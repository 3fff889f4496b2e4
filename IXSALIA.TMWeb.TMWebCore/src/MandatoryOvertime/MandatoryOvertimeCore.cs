/*
 * Creates, edits, deletes and reads mandatory overtime records through a data accessor, and sends
 * change events to subscribed observers. Each write first awaits a time-account check for the
 * staff member and the first working day, and only then calls the accessor and notifies observers.
 * Reads first resolve a set of staff ids (all staff with active handling, a single staff member,
 * or a staff group's assigned staff). They then query either by a given date frame or by a
 * calculation month, which is turned into each staff member's month definition. Notifications are
 * handed to DefaultTaskScheduler once per observer, and the observer list is shared by every call
 * on the instance.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;

#endregion


namespace IXSALIA.TMWeb.TMWebCore.MandatoryOvertime {
    /// <summary>
    ///     Core for CRUD of mandatory overtimes.
    /// </summary>
    public class MandatoryOvertimeCore : IMandatoryOvertimeCore,
        ITMWebObservable<IEnumerable<MandatoryOvertimeChangedEvent>>,
        IObservable<IEnumerable<MandatoryOvertimeChangedEvent>> {

        #region constructor

        /// <summary>
        /// Only stores the five collaborators; nothing is queried or validated during construction.
        /// </summary>
        public MandatoryOvertimeCore(IMandatoryOvertimeDataAccessor mandatoryOvertimeDataAccessor, IStaffCore staffCore,
            IStaffGroupCoreBase staffGroupCoreBase, IContractAnalysisCore contractAnalysisCore,
            ITimeAccountManagementCore timeAccountManagementCore) {
            this.mandatoryOvertimeDataAccessor = mandatoryOvertimeDataAccessor;
            this.staffCore = staffCore;
            this.staffGroupCoreBase = staffGroupCoreBase;
            this.contractAnalysisCore = contractAnalysisCore;
            this.timeAccountManagementCore = timeAccountManagementCore;
        }

        #endregion

        #region create, get, delete

        /// <summary>
        /// The time-account check uses the staff id and the first working day from the request
        /// itself, so a create into a period the check rejects never reaches the accessor.
        /// </summary>
        public async Task<MandatoryOvertimeDto> CreateMandatoryOvertimeAsync(
            CreateMandatoryOvertimeDto mandatoryOvertimeToCreate, CancellationToken cancellationToken = default) {
            await timeAccountManagementCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(
                mandatoryOvertimeToCreate.StaffId, mandatoryOvertimeToCreate.WorkingDays.FirstDate, cancellationToken);
            MandatoryOvertimeDto createdMandatoryOvertime =
                await mandatoryOvertimeDataAccessor.CreateMandatoryOvertimeAsync(mandatoryOvertimeToCreate,
                    cancellationToken);
            // Observers receive the object returned by the accessor, not the request DTO, so they
            // see the stored state including anything the store filled in.
            InformObservers(ChangedEventType.Added, createdMandatoryOvertime);
            return createdMandatoryOvertime;
        }

        /// <summary>
        /// The stored record is loaded first because the caller supplies only an id, while the
        /// time-account check needs its staff id and first working day.
        /// </summary>
        public async Task<MandatoryOvertimeDto> DeleteMandatoryOvertimeAsync(long mandatoryOvertimeId,
            CancellationToken cancellationToken = default) {
            MandatoryOvertimeDto mandatoryOvertime =
                await GetMandatoryOvertimeAsync(mandatoryOvertimeId, cancellationToken);
            await timeAccountManagementCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(
                mandatoryOvertime.Staff.Id, mandatoryOvertime.WorkingDays.FirstDate, cancellationToken);
            MandatoryOvertimeDto deletedMandatoryOvertime =
                await mandatoryOvertimeDataAccessor.DeleteMandatoryOvertimeAsync(mandatoryOvertimeId, cancellationToken);
            // The Deleted event carries the record returned by the delete call, not the one loaded
            // before the check.
            InformObservers(ChangedEventType.Deleted, deletedMandatoryOvertime);
            return deletedMandatoryOvertime;
        }

        public Task<MandatoryOvertimeDto> GetMandatoryOvertimeAsync(long mandatoryOvertimeId,
            CancellationToken cancellationToken = default) {
            return mandatoryOvertimeDataAccessor.GetMandatoryOvertimeAsync(mandatoryOvertimeId, cancellationToken);
        }

        #endregion

        #region get various mandatory overtimes

        public async Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForAllStaffAsync(
            IDateFrame workingDays, CancellationToken cancellationToken = default) {
            // Only the ids returned for the flag true are queried, so staff outside that set get
            // no results even if records exist for them.
            IEnumerable<long> staffIdsWithActiveHandling = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);
            return await mandatoryOvertimeDataAccessor.GetMandatoryOvertimesAsync(staffIdsWithActiveHandling,
                workingDays, cancellationToken);
        }

        public async Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForAllStaffAsync(
            CalculationMonthDto calculationMonth,
            CancellationToken cancellationToken = default) {
            IEnumerable<long> staffIdsWithActiveHandling = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);
            return await GetMandatoryOvertimesAsync(staffIdsWithActiveHandling, calculationMonth, cancellationToken);
        }

        public Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForSingleStaffAsync(long staffId,
            IDateFrame workingDays, CancellationToken cancellationToken = default) {
            // The single id is wrapped into an enumerable so the same multi-staff accessor query
            // serves one staff member.
            return mandatoryOvertimeDataAccessor.GetMandatoryOvertimesAsync(staffId.ToEnumerable(), workingDays,
                cancellationToken);
        }

        public Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForSingleStaffAsync(long staffId,
            CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default) {
            return GetMandatoryOvertimesAsync(staffId.ToEnumerable(), calculationMonth, cancellationToken);
        }

        public async Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForStaffOfStaffGroupAsync(
            long staffGroupId,
            IDateFrame workingDays, CancellationToken cancellationToken = default) {
            // Group membership is resolved at the time of the call, not over the requested working
            // days. Staff no longer assigned now are left out even if their overtimes fall inside
            // the frame.
            IEnumerable<long> staffIdsOfStaffGroup =
                await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true,
                    cancellationToken);
            return await mandatoryOvertimeDataAccessor.GetMandatoryOvertimesAsync(staffIdsOfStaffGroup, workingDays,
                cancellationToken);
        }

        public async Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesForStaffOfStaffGroupAsync(
            long staffGroupId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default) {
            IEnumerable<long> staffIdsOfStaffGroup =
                await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true,
                    cancellationToken);
            return await GetMandatoryOvertimesAsync(staffIdsOfStaffGroup, calculationMonth, cancellationToken);
        }

        /// <summary>
        /// Shared by the calculation-month overloads. It turns one calculation month into
        /// working-day frames based on each staff member's own month definition, then loads and
        /// filters the records.
        /// </summary>
        private async Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesAsync(IEnumerable<long> staffIds,
            CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default) {
            CheckUtils.EnsureNotNull(staffIds, calculationMonth);
            // An empty id set returns early, so no month definitions are requested and the First()
            // call further down never runs on an empty sequence.
            if (staffIds.Empty()) {
                return Enumerable.Empty<MandatoryOvertimeDto>();
            }
            // selected staff do not share month definitions
            IDictionary<long, IDictionary<CalculationMonthDto, MonthDefinitionDto>> monthDefinitionsOfStaff =
                await contractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(
                    calculationMonth.ToCalculationMonthRange(), staffIds, cancellationToken);
            switch (calculationMonth.Type) {
                // For calendar months the definition of the first staff id is used as the one date
                // frame for all staff in the query.
                case MonthType.CalendarMonth: {
                    // for one dedicated selected month
                    IDateFrame workingDaysOfMonth =
                        monthDefinitionsOfStaff[staffIds.First()][calculationMonth].ToDateFrame();
                    IEnumerable<MandatoryOvertimeDto> monthlyMandatoryOvertimes =
                        await mandatoryOvertimeDataAccessor.GetMandatoryOvertimesAsync(staffIds, workingDaysOfMonth,
                            cancellationToken);
                    return monthlyMandatoryOvertimes;
                }
                case MonthType.EvaluationMonth: {
                    // for dedicated selected months
                    IEnumerable<MonthDefinitionDto> monthDefinitions =
                        monthDefinitionsOfStaff.Values.SelectMany(x => x.Values);
                    // The single accessor query spans the earliest first day to the latest last
                    // day of all returned month definitions. Example: if one staff member's month
                    // runs from the 16th to the 15th of the next month and another's from the 1st
                    // to the last day, the query covers the 1st of the first month through the
                    // 15th of the next.
                    Date firstDayOfWorkingDaysOfSelectedMonths = monthDefinitions.Select(x => x.FirstDayOfMonth).Min();
                    Date lastDayOfWorkingDaysOfSelectedMonths = monthDefinitions.Select(x => x.LastDayOfMonth).Max();
                    IDateFrame workingDaysOfMonths =
                        new DateFrame(firstDayOfWorkingDaysOfSelectedMonths, lastDayOfWorkingDaysOfSelectedMonths);
                    IEnumerable<MandatoryOvertimeDto> mandatoryOvertimes =
                        await mandatoryOvertimeDataAccessor.GetMandatoryOvertimesAsync(staffIds, workingDaysOfMonths,
                            cancellationToken);
                    IList<MandatoryOvertimeDto> monthlyMandatoryOvertimes = new List<MandatoryOvertimeDto>();
                    // Records from the wide query are narrowed per staff member to their own
                    // month. A record is kept if its working days only partly overlap that frame;
                    // it is not clipped.
                    foreach (IGrouping<long, MandatoryOvertimeDto> mandatoryOvertimeGroup in
                        mandatoryOvertimes.GroupBy(x => x.Staff.Id)) {
                        long staffId = mandatoryOvertimeGroup.Key;
                        // The definition is looked up for the requested month only, even though
                        // the wide frame above may include other months from the month range.
                        MonthDefinitionDto monthDefinition = monthDefinitionsOfStaff[staffId][calculationMonth];
                        IDateFrame workingDaysOfMonthOfStaff = monthDefinition.ToDateFrame();
                        IEnumerable<MandatoryOvertimeDto> monthlyMandatoryOvertimesOfStaff =
                            mandatoryOvertimes.Where(x =>
                                x.Staff.Id == staffId && x.WorkingDays.IntersectsWith(workingDaysOfMonthOfStaff));
                        monthlyMandatoryOvertimes.AddRange(monthlyMandatoryOvertimesOfStaff);
                    }
                    return monthlyMandatoryOvertimes;
                }
                // Month types other than calendar and evaluation months are rejected with
                // NotSupportedException.
                default:
                    throw new NotSupportedException();
            }
        }

        #endregion

        #region edit

        public async Task<MandatoryOvertimeDto> EditMandatoryOvertimeAsync(EditMandatoryOvertimeDto mandatoryOvertimeToEdit,
            CancellationToken cancellationToken = default) {
            // Two checks are needed: one for the new staff and first day, and one for the stored
            // record's staff and first day. An edit can move a record only if both the target and
            // the original period pass.
            await timeAccountManagementCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(
                mandatoryOvertimeToEdit.StaffId, mandatoryOvertimeToEdit.WorkingDays.FirstDate, cancellationToken);
            MandatoryOvertimeDto mandatoryOvertimeBeforeEditing =
                await GetMandatoryOvertimeAsync(mandatoryOvertimeToEdit.Id, cancellationToken);
            await timeAccountManagementCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(
                mandatoryOvertimeBeforeEditing.Staff.Id, mandatoryOvertimeBeforeEditing.WorkingDays.FirstDate,
                cancellationToken);
            MandatoryOvertimeDto editedMandatoryOvertime =
                await mandatoryOvertimeDataAccessor.EditMandatoryOvertimeAsync(mandatoryOvertimeToEdit, cancellationToken);
            // The edit event carries both the new and the previous state, so observers can react
            // to what changed.
            InformObserversAboutEditedObservers(editedMandatoryOvertime, mandatoryOvertimeBeforeEditing);
            return editedMandatoryOvertime;
        }

        #endregion

        #region editability, removability

        /// <summary>
        /// Editability and removability share one rule: the stored record's full working days are
        /// checked against the staff member's time account.
        /// </summary>
        public Task<ObjectManipulabilityDto> GetMandatoryOvertimeEditabilityWithReasonsAsync(long mandatoryOvertimeId,
            CancellationToken cancellationToken = default) {
            return GetMandatoryOvertimeManipulabilityWithReasonsAsync(mandatoryOvertimeId, cancellationToken);
        }

        public Task<ObjectManipulabilityDto> GetMandatoryOvertimeRemovabilityWithReasonsAsync(long mandatoryOvertimeId,
            CancellationToken cancellationToken = default) {
            return GetMandatoryOvertimeManipulabilityWithReasonsAsync(mandatoryOvertimeId, cancellationToken);
        }

        private async Task<ObjectManipulabilityDto> GetMandatoryOvertimeManipulabilityWithReasonsAsync(
            long mandatoryOvertimeId, CancellationToken cancellationToken = default) {
            MandatoryOvertimeDto mandatoryOvertime =
                await GetMandatoryOvertimeAsync(mandatoryOvertimeId, cancellationToken);
            return await timeAccountManagementCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
                mandatoryOvertime.WorkingDays, mandatoryOvertime.Staff.Id, cancellationToken);
        }

        #endregion

        #region ITMWebObservable

        private readonly IMandatoryOvertimeDataAccessor mandatoryOvertimeDataAccessor;
        private readonly IStaffCore staffCore;
        private readonly IStaffGroupCoreBase staffGroupCoreBase;
        private readonly IContractAnalysisCore contractAnalysisCore;
        private readonly ITimeAccountManagementCore timeAccountManagementCore;
        /// <summary>
        /// Holds subscribers for the lifetime of the instance; every later create, edit or delete
        /// notifies each entry.
        /// </summary>
        private readonly IList<IObserver<IEnumerable<MandatoryOvertimeChangedEvent>>> observers =
            new List<IObserver<IEnumerable<MandatoryOvertimeChangedEvent>>>();

        /// <summary>
        /// The disposables returned by Subscribe are discarded here, so observers registered this
        /// way are not unsubscribed through this call.
        /// </summary>
        public void SubscribeMany(
            IObserver<IEnumerable<MandatoryOvertimeChangedEvent>>[] observers) {
            foreach (var observer in observers) {
                Subscribe(observer);
            }
        }

        public IDisposable Subscribe(IObserver<IEnumerable<MandatoryOvertimeChangedEvent>> observer) {
            // An observer already in the list is not added twice, but each call still returns a
            // new unsubscriber for it.
            if (!observers.Contains(observer)) {
                observers.Add(observer);
            }
            return new Unsubscriber<IEnumerable<MandatoryOvertimeChangedEvent>>(observers, observer);
        }

        /// <summary>
        ///     Informs all <see cref="IObserver{MandatoryOvertimeChangedEvent}" />.
        /// </summary>
        private void InformObserversAboutEditedObservers(MandatoryOvertimeDto mandatoryOvertime,
            MandatoryOvertimeDto oldMandatoryOvertime) {
            CheckUtils.EnsureNotNull(mandatoryOvertime, oldMandatoryOvertime);
            // A single event holding the new and old record is built once and shared by all
            // observers.
            var changedEvent = new MandatoryOvertimeChangedEvent(mandatoryOvertime, oldMandatoryOvertime).ToEnumerable();
            foreach (IObserver<IEnumerable<MandatoryOvertimeChangedEvent>> observer in observers) {
                // Each observer's OnNext is handed to DefaultTaskScheduler and not awaited. The
                // edit returns without waiting for observers, and their order of completion is not
                // fixed.
                DefaultTaskScheduler.StartNew(() => { observer.OnNext(changedEvent); },
                    "observer pattern for edited mandatory overtime");
            }
        }

        private void InformObservers(ChangedEventType changedEvent,
            IEnumerable<MandatoryOvertimeDto> mandatoryOvertimes) {
            // A null sequence returns quietly, while the single-record overload below rejects null
            // before reaching here.
            if (mandatoryOvertimes == null) {
                return;
            }
            var changedEvents = mandatoryOvertimes
                .Select(x => new MandatoryOvertimeChangedEvent(changedEvent, x))
                .ToList(); // otherwise because of lazy loading and foreach the observers are not informed
            // All observers get the same materialized list; one task is started per observer, none
            // awaited.
            foreach (IObserver<IEnumerable<MandatoryOvertimeChangedEvent>> observer in observers) {
                DefaultTaskScheduler.StartNew(() => { observer.OnNext(changedEvents); },
                    "observer pattern for mandatory overtime");
            }
        }

        private void InformObservers(ChangedEventType changedEvent, MandatoryOvertimeDto mandatoryOvertime) {
            CheckUtils.EnsureNotNull(mandatoryOvertime);
            // Wraps the one record so the sequence overload builds exactly one event of the given
            // type.
            InformObservers(changedEvent, mandatoryOvertime.ToEnumerable());
        }

        #endregion

    }
}
