/*
 * Declares the configuration analysis contract. One asynchronous call runs a whole analysis for a
 * user and settings. Synchronous helpers turn contracts, staff and assignment data, or single
 * existence flags, into error DTOs. Another call records whether one object is visible in the
 * analysis.
 */
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Staff;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ConfigurationAnalysis
{
    public interface IConfigurationAnalysisCore
    {
        /// <summary>
        /// The cancellation token defaults to CancellationToken.None, so callers may omit it.
        /// </summary>
        Task<ConfigurationAnalysisDto> PerformAnalysisAsync(long userId, ConfigurationAnalysisSettingsDto settings, 
            CancellationToken cancellationToken = default);
        IEnumerable<ConfigurationErrorDto<ContractDto>> GetContractConfigurationErrors(IEnumerable<ContractDto> contracts);
        /// <summary>
        /// Takes assignment data and the full staff list side by side. The errors are typed with
        /// StaffDto, so each one refers to a staff entry rather than to an assignment.
        /// </summary>
        IEnumerable<ConfigurationErrorDto<StaffDto>> GetStaffWithoutAnyContractAssignments(IEnumerable<ContractAssignmentDataDto> contractAssignments, IEnumerable<StaffDto> allStaff);
        /// <summary>
        /// Each of these four helpers takes one existence flag and returns a plain
        /// ConfigurationErrorDto, unlike the generic contract and staff variants.
        /// </summary>
        ConfigurationErrorDto GetNoDefinedStaffGroupConfigurationError(bool isAnyStaffGroupDefined);
        ConfigurationErrorDto GetNoDefinedStaffGroupTypeConfigurationError(bool isAnyStaffGroupTypeDefined);
        ConfigurationErrorDto GetNoDefinedHolidayDefinitionConfigurationError(bool isAnyHolidayDefinitionDefined);
        ConfigurationErrorDto GetNoDefinedAbsenceCauseConfigurationError(bool isAnyAbsenceCauseExisting);
        /// <summary>
        /// The target is picked by user, analysis type, error type, object kind and object id
        /// together, and isVisible passes the wanted state.
        /// </summary>
        Task SetVisibilityOfSpecificObjectInConfigurationAnalysisAsync(long userId, ConfigurationAnalysisType configurationAnalysisType, ConfigurationErrorType errorType, ObjectToHideForConfigurationAnalysisType objectToHideForConfigurationAnalysisType,
            long idOfObject, bool isVisible, CancellationToken cancellationToken = default);
    }
}
