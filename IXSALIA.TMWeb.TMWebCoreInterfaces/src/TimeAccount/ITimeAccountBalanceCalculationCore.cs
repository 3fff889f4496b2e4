/*
 * Asynchronous contract for calculating time balances for one staff member, a staff group, all
 * staff, or a given set of staff ids, plus methods that ensure balances are calculated. The
 * single, group and all-staff scopes each have two overloads: one with an optional Itenso Date
 * from, defaulting to null, and one taking a CalculationMonthDto. The several-staff scope has only
 * the Date form. The interface is observable over batches of TimeBalanceEntryChangedEvent.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount {
    public interface ITimeAccountBalanceCalculationCore: ITMWebObservable<IEnumerable<TimeBalanceEntryChangedEvent>> {
        // Receive
        Task<TimeBalanceCalculationResultDto> CalculateTimeBalanceForSingleStaffAsync(long staffId, Date? from = null, CancellationToken cancellationToken = default);
        Task<TimeBalanceCalculationResultDto> CalculateTimeBalanceForSingleStaffAsync(long staffId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);
        Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForStaffOfStaffGroupAsync(long staffGroupId, Date? from = null, CancellationToken cancellationToken = default);
        Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForStaffOfStaffGroupAsync(long staffGroupId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);
        Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForAllStaffAsync(Date? from = null, CancellationToken cancellationToken = default);
        Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForAllStaffAsync(CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);
        Task<IEnumerable<TimeBalanceCalculationResultDto>> CalculateTimeBalanceForSeveralStaffAsync(IEnumerable<long> staffIds, Date? from = null, CancellationToken cancellationToken = default);

        // Other Receive
        Task<TimeBalanceCalculationResultDto> EnsureCalculatedTimeBalancesAsync(long staffId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Batch form of the single-staff ensure call. Like that call, it takes no start date or
        /// month.
        /// </summary>
        Task<IEnumerable<TimeBalanceCalculationResultDto>> EnsureCalculatedTimeBalancesAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);
    }
}
