using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Leave
{
    /// <summary>
    /// Publishes change events for staff leave information, so edits and recalculations can notify
    /// observers in batches.
    /// </summary>
    public interface ILeaveCore : ITMWebObservable<IEnumerable<StaffLeaveInformationChangedEvent>>
    {
        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<LeaveEntitlementDefinitionDto> CreateLeaveEntitlementDefinitionAsync(LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToCreate, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<LeaveEntitlementDefinitionDto> GetLeaveEntitlementDefinitionAsync(long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<LeaveEntitlementDefinitionDto>> GetLeaveEntitlementDefinitionsAsync(CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<LeaveEntitlementDefinitionDto> EditLeaveEntitlementDefinitionAsync(LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToEdit, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<LeaveEntitlementDefinitionDto> EditLeaveEntitlementDefinitionAndResetBasicLeaveEntitlementOfAssignedStaffAsync(LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToEdit, Eq3Year startYear, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<LeaveEntitlementDefinitionDto> DeleteLeaveEntitlementDefinitionAsync(long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<LeaveEntitlementDefinitionDto> UpdateLeaveEntitlementDefinitionOfStaffAndResetBasicLeaveEntitlementForStaffAsync(long staffId, long? leaveEntitlementDefinitionId, Eq3Year startYear, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(IEnumerable<long> staffIds, IYearFrame years, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(IEnumerable<long> staffIds, Eq3Year year, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(long staffId, IYearFrame years, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<StaffLeaveInformationDto> GetStaffLeaveInformationAsync(long staffId, Eq3Year year, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(Eq3Year year, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(IYearFrame years, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationForStaffOfStaffGroupAsync(long staffGroupId, Eq3Year year, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<StaffLeaveInformationDto> UpdateStaffLeaveInformationAsync(StaffLeaveInformationDto staffLeaveInformationToUpdate, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<StaffLeaveInformationDto>> RecalculateStaffLeaveInformationAsync(IEnumerable<long> staffIds, IYearFrame years, bool isCalculatingStaffLeaveEntitlement = true, bool isCalculatingStaffLeaveUsage = true, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<StaffLeaveInformationDto>> RecalculateStaffLeaveInformationUntilYearAsync(IEnumerable<long> staffIds, Eq3Year latestYear, bool isCalculatingStaffLeaveEntitlement = true, bool isCalculatingStaffLeaveUsage = true, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<StaffLeaveInformationDto>> RecalculateStaffLeaveInformationFromYearOnAsync(IEnumerable<long> staffIds, Eq3Year earliestYear, bool isCalculatingStaffLeaveEntitlement = true, bool isCalculatingStaffLeaveUsage = true, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<IEnumerable<StaffLeaveInformationDto>> RecalculateStaffLeaveInformationAsync(IEnumerable<long> staffIds, Eq3Year? earliestYear = null, Eq3Year? latestYear = null, bool isCalculatingStaffLeaveEntitlement = true, bool isCalculatingStaffLeaveUsage = true, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<StaffLeaveEntitlementDto> GetStaffLeaveEntitlementAsync(long staffId, Eq3Year year, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task ResetBasicLeaveEntitlementForStaffAsync(long staffId, Eq3Year startYear, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task ResetBasicLeaveEntitlementForStaffAsync(IEnumerable<long> staffIds, Eq3Year startYear, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<StaffLeaveUsageDto> GetStaffLeaveUsageAsync(long staffId, Eq3Year year, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<TakeOverResidualLeaveInFollowingYearResultDto> TakeOverResidualLeaveOfAllStaffAsync(Eq3Year year, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<TakeOverResidualLeaveInFollowingYearResultDto> TakeOverResidualLeaveOfSingleStaffAsync(Eq3Year year, long staffId, CancellationToken cancellationToken = default);

        /// <exception cref="System.Net.Http.HttpRequestException">When error communicating with API.</exception>
        Task<TakeOverResidualLeaveInFollowingYearResultDto> TakeOverResidualLeaveOfStaffOfStaffGroupAsync(Eq3Year year, long staffGroupId, CancellationToken cancellationToken = default);
    }
}
