/*
 * Builds the data package sent from TMWeb to the Plus6 sync service. It picks staff whose
 * identification token is positive, then derives three views of them: converted staff records,
 * current-year leave figures and recent time balances. GetTMWebToPlus6SyncDataAsync runs these
 * steps one after another on a single staff list. Each single-item method wraps its argument in a
 * one-element sequence, calls the matching list method and unwraps the result. The four cores are
 * reached through Lazy wrappers, so a call resolves only the cores it actually uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.Plus6Utils.Conversion;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;

namespace IXSALIA.TMWeb.Plus6Utils.DataSupplier
{
    /// <summary>
    ///     Supplies time staff data needed for syncing.
    /// </summary>
    public class Plus6SyncDataSupplier : IPlus6SyncDataSupplier
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<Plus6SyncDataSupplier>();

        /// <summary>
        /// Nothing is resolved or checked when these are assigned; each wrapped core is created on
        /// the first read of its property below.
        /// </summary>
        private readonly Lazy<IContractAnalysisCore> lazyContractAnalysisCore;

        private readonly Lazy<ILeaveCore> lazyLeaveCore;

        private readonly Lazy<IStaffCore> lazyStaffCore;

        private readonly Lazy<ITimeAccountBalanceCore> lazyTimeAccountBalanceCore;

        private IStaffCore StaffCore => lazyStaffCore.Value;

        private ILeaveCore LeaveCore => lazyLeaveCore.Value;

        private IContractAnalysisCore ContractAnalysisCore => lazyContractAnalysisCore.Value;

        private ITimeAccountBalanceCore TimeAccountBalanceCore => lazyTimeAccountBalanceCore.Value;

        /// <summary>
        /// The constructor only stores the wrappers, so a null argument surfaces later, on the
        /// first access to that core's property.
        /// </summary>
        public Plus6SyncDataSupplier(Lazy<IStaffCore> lazyStaffCore, Lazy<ILeaveCore> lazyLeaveCore,
            Lazy<IContractAnalysisCore> lazyContractAnalysisCore, Lazy<ITimeAccountBalanceCore> lazyTimeAccountBalanceCore)
        {
            this.lazyStaffCore = lazyStaffCore;
            this.lazyLeaveCore = lazyLeaveCore;
            this.lazyContractAnalysisCore = lazyContractAnalysisCore;
            this.lazyTimeAccountBalanceCore = lazyTimeAccountBalanceCore;
        }

        public async Task<TMWebToPlus6SyncDataDto> GetTMWebToPlus6SyncDataAsync(
            CancellationToken cancellationToken = default)
        {
            // The filtered list is reused for all three parts below, so every part describes the
            // same set of staff.
            var relevantStaffForSync = await GetRelevantStaffForSyncAsync(cancellationToken);
            // The time balance part works from ids and fetches the staff again through StaffCore,
            // unlike the other two parts, which reuse these DTOs.
            var idsOfRelevantStaffForSync = relevantStaffForSync.Select(staff => staff.Id).ToList();

            return new TMWebToPlus6SyncDataDto
            {
                RelevantTMWebStaff = relevantStaffForSync,
                StaffData = GetStaffDataToSync(relevantStaffForSync),
                StaffInfo = await GetStaffInfoDataToSyncAsync(relevantStaffForSync, cancellationToken),
                StaffTimeBalanceData =
                    await GetStaffTimeBalanceDataAsync(idsOfRelevantStaffForSync, cancellationToken)
            };
        }

        /// <summary>
        /// A staff member qualifies only when IdentificationToken is set and greater than zero; a
        /// value of 0 or a negative value is dropped just like null.
        /// </summary>
        public async Task<IEnumerable<StaffDto>> GetRelevantStaffForSyncAsync(
            CancellationToken cancellationToken = default)
        {
            var staffList = await StaffCore.GetStaffAsync(true, cancellationToken);
            // ToList materializes the result, so the several enumerations in
            // GetTMWebToPlus6SyncDataAsync do not repeat the filter.
            return staffList.Where(staff => staff.IdentificationToken.HasValue && staff.IdentificationToken.Value > 0)
                .ToList();
        }

        public StaffDataPlus6SyncServiceDto GetStaffDataToSync(StaffDto staff)
        {
            CheckUtils.EnsureNotNull(staff);
            // Single throws unless exactly one item comes back; the list overload yields one
            // converted item per input, so one staff member gives one result.
            return GetStaffDataToSync(staff.ToEnumerable()).Single();
        }

        public IEnumerable<StaffDataPlus6SyncServiceDto> GetStaffDataToSync(IEnumerable<StaffDto> relevantStaffForSync)
        {
            CheckUtils.EnsureNotNull(relevantStaffForSync);
            // No filtering happens here, and the output keeps the input order with one entry per
            // staff member; ToList runs the conversion right away instead of on each enumeration.
            return relevantStaffForSync
                .Select(staff => Plus6SyncServiceDtoConversion.ConvertTMWebToPlus6SyncServiceStaff(staff)).ToList();
        }

        public async Task<StaffInfoPlus6SyncServiceDto> GetStaffInfoDataToSyncAsync(StaffDto staff,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staff);
            // Single relies on the list overload adding exactly one entry per input staff member,
            // which it does even when the leave lookup fails.
            return (await GetStaffInfoDataToSyncAsync(staff.ToEnumerable(), cancellationToken)).Single();
        }

        public async Task<IEnumerable<StaffInfoPlus6SyncServiceDto>> GetStaffInfoDataToSyncAsync(
            IEnumerable<StaffDto> relevantStaffForSync, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(relevantStaffForSync);
            // The year comes from local time, so near midnight on New Year's Eve the result
            // depends on the server's time zone.
            var currentYear = Eq3YearUtils.ToYear(DateTime.Now.Year);
            IList<StaffInfoPlus6SyncServiceDto> staffInformationForPlus6 = new List<StaffInfoPlus6SyncServiceDto>();
            // Staff are handled one at a time, so there is one awaited leave lookup per staff
            // member.
            foreach (var staff in relevantStaffForSync)
            {
                var staffInfo = new StaffInfoPlus6SyncServiceDto
                {
                };
                // The staff number is set before the leave lookup, so a staff member whose leave
                // data cannot be loaded is still synced with only the staff number and default
                // leave values.
                staffInfo.ImportStaffDto(staff);
                StaffLeaveInformationDto leaveInformationOfCurrentStaffOfCurrentYear = null;
                try
                {
                    leaveInformationOfCurrentStaffOfCurrentYear =
                        await LeaveCore.GetStaffLeaveInformationAsync(staff.Id, currentYear, cancellationToken);
                }
                catch (Exception exception)
                {
                    // Any exception from the leave lookup is logged at Info level and swallowed,
                    // so one failing staff member does not stop the others. Cancellation thrown by
                    // the lookup is also caught here.
                    logger.Info(
                        string.Format("cannot get staff leave information for staff with id {0}", staff.Id), exception);
                }

                // A null result, from either a caught failure or the core returning null, leaves
                // the leave fields at their defaults.
                if (leaveInformationOfCurrentStaffOfCurrentYear != null)
                {
                    staffInfo.ImportStaffLeaveInformationOfCurrentYear(leaveInformationOfCurrentStaffOfCurrentYear);
                }

                staffInformationForPlus6.Add(staffInfo);
                leaveInformationOfCurrentStaffOfCurrentYear = null;
            }

            return staffInformationForPlus6;
        }

        public async Task<StaffTimeBalancePlus6SyncServiceDto> GetStaffTimeBalanceDataAsync(long staffId,
            CancellationToken cancellationToken = default)
        {
            // Single throws if StaffCore returns no staff for this id, or more than one.
            return (await GetStaffTimeBalanceDataAsync(staffId.ToEnumerable(), cancellationToken)).Single();
        }

        public async Task<IEnumerable<StaffTimeBalancePlus6SyncServiceDto>> GetStaffTimeBalanceDataAsync(
            IEnumerable<long> staffIds,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staffIds);

            // An empty id list returns at once, without calling StaffCore.
            if (staffIds.Empty())
            {
                return Enumerable.Empty<StaffTimeBalancePlus6SyncServiceDto>();
            }

            // The result has one entry per staff member that StaffCore returns for these ids; ids
            // it does not return are left out without error.
            var staff = await StaffCore.GetStaffAsync(staffIds, cancellationToken);
            IList<StaffTimeBalancePlus6SyncServiceDto> timeBalanceDataOfCurrentStaff =
                new List<StaffTimeBalancePlus6SyncServiceDto>();

            foreach (var currentStaff in staff)
            {
                // All figures are anchored on the working day that contains the current local
                // time, not on the calendar date; month and frame are derived from that day's
                // Date.
                var currentWorkingDayDefinition =
                    await ContractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(currentStaff.Id, DateTime.Now,
                        cancellationToken);
                var currentMonthDefinition =
                    await ContractAnalysisCore.GetMonthDefinitionOfWorkingDayAsync(
                        currentWorkingDayDefinition.Date, currentStaff.Id, cancellationToken);

                // The frame spans from the working day's date to ReduceDay(4) of it. This matches
                // the four offsets looked up below, so entries for days 1 to 4 before it can be
                // found in timeBalanceEntries.
                IDateFrame lastFiveDays = new DateFrame(currentWorkingDayDefinition.Date,
                    currentWorkingDayDefinition.Date.ReduceDay(4));

                var timeBalanceEntries = await
                    TimeAccountBalanceCore.GetTimeBalanceEntriesForWorkingDaysAsync(currentStaff.Id, lastFiveDays,
                        cancellationToken);

                // The month balance covers the whole month definition that the current working day
                // belongs to, which need not match the calendar month.
                var balanceOfCurrentMonthDefinition =
                    await TimeAccountBalanceCore.GetTimeBalanceForWorkingDaysAsync(currentStaff.Id,
                        currentMonthDefinition.ToDateFrame(), cancellationToken);

                // Each CreditedHours value looks up the entry whose WorkingDay equals ReduceDay(n)
                // of the current date and falls back to TimeSpan.Zero when there is none.
                // SingleOrDefault throws if two entries share that day. The current day's own
                // entry is not copied into any field.
                var timeBalanceDataForPlus6 = new StaffTimeBalancePlus6SyncServiceDto
                {
                    StaffNumber = currentStaff.StaffNumber,
                    TimeAccount = balanceOfCurrentMonthDefinition.Balance,
                    TotalCreditedHoursThisMonth = balanceOfCurrentMonthDefinition.SummedCreditedWorkedHours,
                    CreditedHoursOneDayAgo = timeBalanceEntries
                                                 .SingleOrDefault(timeBalanceEntry =>
                                                     timeBalanceEntry.WorkingDay ==
                                                     currentWorkingDayDefinition.Date.ReduceDay(1))?.TotalTime ??
                                             TimeSpan.Zero,
                    CreditedHoursTwoDaysAgo = timeBalanceEntries
                                                  .SingleOrDefault(timeBalanceEntry =>
                                                      timeBalanceEntry.WorkingDay ==
                                                      currentWorkingDayDefinition.Date.ReduceDay(2))?.TotalTime ??
                                              TimeSpan.Zero,
                    CreditedHoursThreeDaysAgo = timeBalanceEntries
                                                    .SingleOrDefault(timeBalanceEntry =>
                                                        timeBalanceEntry.WorkingDay ==
                                                        currentWorkingDayDefinition.Date.ReduceDay(3))?.TotalTime ??
                                                TimeSpan.Zero,
                    CreditedHoursFourDaysAgo = timeBalanceEntries
                                                   .SingleOrDefault(timeBalanceEntry =>
                                                       timeBalanceEntry.WorkingDay ==
                                                       currentWorkingDayDefinition.Date.ReduceDay(4))?.TotalTime ??
                                               TimeSpan.Zero
                };

                timeBalanceDataOfCurrentStaff.Add(timeBalanceDataForPlus6);
            }

            return timeBalanceDataOfCurrentStaff;
        }
    }
}
