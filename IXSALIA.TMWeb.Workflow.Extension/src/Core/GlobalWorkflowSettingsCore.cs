// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using DatabaseAccessor;
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.Library.Utils.Logging;
    using IXSALIA.TMWeb.TMWebCoreInterfaces;
    using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
    using IXSALIA.TMWeb.TMWebCoreInterfaces.Workflow;
    using IXSALIA.TMWeb.TMWebDependencyResolving;
    using IXSALIA.TMWeb.TMWebException.Workflow;
    using IXSALIA.TMWeb.TMWebModel.License;
    using IXSALIA.TMWeb.TMWebModel.Workflow;
    using IXSALIA.TMWeb.TMWebTransaction;
    using IXSALIA.TMWeb.Workflow.Extension.Model.Settings;
    using Newtonsoft.Json;

    /// <summary>
    /// Contains the core implementation of <see cref="IGlobalWorkflowSettingsCoreBase"/>
    /// </summary>
    public class GlobalWorkflowSettingsCore : IGlobalWorkflowSettingsCore
    {
        /// <summary>
        /// The <see cref="ILogger"/> instance for general logging in this class
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<GlobalWorkflowSettingsCore>();

        /// <summary>
        /// Reads and writes the persisted global workflow settings.
        /// </summary>
        private readonly IGlobalWorkflowSettingsDataAccessor dataAccessor;
        /// <summary>
        /// Used only to check whether any custom absence workflow type is activated.
        /// </summary>
        private readonly ICustomWorkflowTypeDataAccessor customWorkflowTypeDataAccessor;
        /// <summary>
        /// Used only to look up the staff role distribution module license before settings are
        /// saved.
        /// </summary>
        private readonly ILicenseCore licenseCore;


        public GlobalWorkflowSettingsCore(
            IGlobalWorkflowSettingsDataAccessor dataAccessor,
            ICustomWorkflowTypeDataAccessor customWorkflowTypeDataAccessor,
            ILicenseCore licenseCore)
        {
            this.dataAccessor = dataAccessor;
            this.customWorkflowTypeDataAccessor = customWorkflowTypeDataAccessor;
            this.licenseCore = licenseCore;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<WorkflowType>> GetActivatedWorkflowTypesAsync(CancellationToken cancellationToken = default)
        {
            // The activated list combines two sources: the per-type IsEnabled flags in the global
            // settings, and whether any custom absence workflow type is active.
            var workflowSettingsDto = await this.GetAsync(cancellationToken);
            var activatedWorkflowTypes = this.GetActivatedWorkflowTypesFromGlobalWorkflowSettings(workflowSettingsDto);
            // Custom absence workflows have no flag of their own in the global settings. The
            // single type value is appended once if at least one custom type is activated, however
            // many are. For example, leave enabled plus two active custom types gives
            // CreateLeaveAbsence and CreateCustomAbsenceWorkflow.
            if (await this.customWorkflowTypeDataAccessor.IsAtLeastOneCustomAbsenceWorkflowTypeActivatedAsync(cancellationToken))
            {
                // Append returns a new sequence, so the result must be reassigned. The list built
                // from the settings is left unchanged.
                activatedWorkflowTypes = activatedWorkflowTypes.Append(WorkflowType.CreateCustomAbsenceWorkflow);
            }

            return activatedWorkflowTypes;
        }



        /// <inheritdoc />
        public Task<GlobalWorkflowSettingsDto> GetAsync(CancellationToken cancellationToken = default)
        {
            return this.dataAccessor.GetAsync(cancellationToken);
        }

        /// <inheritdoc />
        public async Task<GlobalWorkflowSettingsDto> SetAsync(GlobalWorkflowSettingsDto settingsToSet, CancellationToken cancellationToken = default)
        {
            // The license check runs before anything is written, so an unlicensed configuration is
            // rejected without touching the stored settings.
            bool isStaffRoleDistributionModuleNecessary = this.IsStaffRoleDistributionModuleNecessary(settingsToSet);
            if (isStaffRoleDistributionModuleNecessary)
            {
                // A null result from the license core counts as having no valid license.
                var distributionModuleLicense = await this.licenseCore.GetValidLicenseAsync(DistributionModuleLicenseType.TMWebStaffRole, cancellationToken);
                if (distributionModuleLicense == null)
                {
                    // Saving stops here, so the data accessor is never called for these settings.
                    throw new GlobalWorkflowSettingsInvalidBecauseOfMissingDistributionModuleException();
                }
            }

            // The settings returned to the caller are the ones the data accessor hands back, not
            // settingsToSet.
            var settings = await this.dataAccessor.SetAsync(settingsToSet, cancellationToken);

            // The message is built in a lambda, so serialising the settings to JSON is left to the
            // logger. It logs the requested settings, not the returned ones.
            logger.Info(() =>
            {
                return $"set global workflow settings: {JsonConvert.SerializeObject(settingsToSet)}";
            });

            return settings;
        }

        /// <summary>
        /// Determines whether or not it is necessary to have a valid staff role distribution module license in order to save the changes in <paramref name="settingsToSet"/> persistently.
        /// </summary>
        private bool IsStaffRoleDistributionModuleNecessary(GlobalWorkflowSettingsDto settingsToSet)
        {
            // The license is needed if any of the four built-in workflow settings requires it, and
            // || stops at the first that does. Absence, TimeBooking and all four concrete settings
            // are dereferenced here, so they must be non-null.
            return this.IsStaffRoleDistributionModuleNecessary(settingsToSet.Absence.Leave) ||
                   this.IsStaffRoleDistributionModuleNecessary(settingsToSet.Absence.OvertimeCompensation) ||
                   this.IsStaffRoleDistributionModuleNecessary(settingsToSet.TimeBooking.Delete) ||
                   this.IsStaffRoleDistributionModuleNecessary(settingsToSet.TimeBooking.Supplement);
        }

        /// <summary>
        /// Determines whether or not it is necessary to have a valid staff role distribution module license when the concrete workflow settings given in <paramref name="commonConcreteWorkflowSettingsDto"/> are saved to database.
        /// </summary>
        /// <param name="commonConcreteWorkflowSettingsDto">DTO containing the concrete workflow settings.</param>
        /// <returns>true, if staff role distribution module is necessary, false otherwise</returns>
        private bool IsStaffRoleDistributionModuleNecessary(CommonConcreteWorkflowSettingsDto commonConcreteWorkflowSettingsDto)
        {
            // The license is required if approval, examination or pre-examination is activated. A
            // workflow with all three off, for example one that is only enabled, needs no license.
            return commonConcreteWorkflowSettingsDto.IsApprovalActivated || commonConcreteWorkflowSettingsDto.IsExaminationActivated ||
                commonConcreteWorkflowSettingsDto.IsPreexaminationActivated;
        }

        /// <summary>
        /// Extract the activated workflow types from global workflow settings
        /// </summary>
        /// <param name="workflowSettings">The settings object</param>
        /// <returns>The actived workflow types</returns>
        private IEnumerable<WorkflowType> GetActivatedWorkflowTypesFromGlobalWorkflowSettings(GlobalWorkflowSettingsDto workflowSettings)
        {
            // The settings object itself must not be null. Its TimeBooking and Absence sections
            // are then read without a check, while each concrete setting may be null.
            CheckUtils.EnsureNotNull(workflowSettings);
            // Types are added in a fixed order: supplement, delete, leave, overtime compensation.
            IList<WorkflowType> workflowTypes = new List<WorkflowType>();
            var timeBookingWorkflowSettings = workflowSettings.TimeBooking;
            // The ?.IsEnabled ?? false pattern treats a missing concrete setting like a disabled
            // one, here and in the three checks below.
            if (timeBookingWorkflowSettings.Supplement?.IsEnabled ?? false)
            {
                workflowTypes.Add(WorkflowType.SupplementTimeBookings);
            }

            if (timeBookingWorkflowSettings.Delete?.IsEnabled ?? false)
            {
                workflowTypes.Add(WorkflowType.DeleteTimeBookings);
            }

            var absenceWorkflowSettings = workflowSettings.Absence;
            if (absenceWorkflowSettings.Leave?.IsEnabled ?? false)
            {
                workflowTypes.Add(WorkflowType.CreateLeaveAbsence);
            }

            if (absenceWorkflowSettings.OvertimeCompensation?.IsEnabled ?? false)
            {
                workflowTypes.Add(WorkflowType.CreateOvertimeCompensationAbsence);
            }

            // Empty when nothing is enabled. It never contains CreateCustomAbsenceWorkflow, which
            // GetActivatedWorkflowTypesAsync adds separately.
            return workflowTypes;
        }
    }
}
