/*
 * Decides feature and resource access per user from two inputs. The first is the static table that
 * names the user right each feature needs; the second is the usable features the feature core
 * reads for a user, keyed by user right and holding the staff access rights of that right. Every
 * public check goes first through GetAccessRightsAsync, where null means no role grants the right
 * and the answer is false or empty. Otherwise a staff or staff group is tested in the order all
 * staff, own staff, staff groups. Each user's usable features are kept in an instance dictionary,
 * so later checks of the same user reuse the first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.UserRight;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Workflow;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;

namespace IXSALIA.TMWeb.TMWebApi.Features
{
	/// <summary>
	/// Answers which features a user may use and on which resources. Each feature needs one user right; the user may use it
	/// when a role of the user grants that right (<see cref="IFeatureCore"/>), and on the staff the role assignment grants:
	/// all staff, the user's own staff, or the staff of staff groups (and of the groups below them, through the staff grouping
	/// module's <see cref="IUserRightHandlerForStaffGroups"/>). Cores of the modules are resolved only when a resource of theirs is asked for.
	/// </summary>
	public class FeatureHandler : IFeatureHandler
	{
		/// <summary>
		/// Each feature maps to exactly one user right, while many features share a right; for
		/// example, all four shift scheduling features need AdministrateWorkingTimeRules.
		/// GetAccessRightsAsync reads this table with the indexer, so asking about a feature not
		/// listed here throws a KeyNotFoundException. GetFeaturesOfUserAsync can only report
		/// features listed here.
		/// </summary>
		private static readonly IReadOnlyDictionary<FeatureTypeWebApi, UserRightType> userRightsOfFeatures = new Dictionary<FeatureTypeWebApi, UserRightType>
		{
			{ FeatureTypeWebApi.StaffgroupManagementView, UserRightType.SeeStaffGroupsAndTypesAndHierarchies },
			{ FeatureTypeWebApi.VIEW_STAFF_GROUPS, UserRightType.SeeStaffGroupsAndTypesAndHierarchies },
			{ FeatureTypeWebApi.NEW_MANDATORY_OR_OPTIONAL, UserRightType.SeeStaffGroupsAndTypesAndHierarchies },
			{ FeatureTypeWebApi.StaffgroupManagementEdit, UserRightType.AdministrateStaffGroups },
			{ FeatureTypeWebApi.NEW_MANDATORY, UserRightType.AdministrateStaffGroups },
			{ FeatureTypeWebApi.StaffgroupAdministration, UserRightType.AdministrateStaffGroupsAndTypesAndHierarchies },
			{ FeatureTypeWebApi.Absences_StaffGroup_GetAll, UserRightType.SeeAbsenceEntries },
			{ FeatureTypeWebApi.Absences_StaffGroup_Create, UserRightType.AdministrateAbsenceEntries },
			{ FeatureTypeWebApi.VIEW_STAFF_GROUP_ABSENCE_CHANGELOG, UserRightType.ChangeHistory },
			{ FeatureTypeWebApi.SAVE_REASON_FOR_STAFF_GROUP_ABSENCE_CHANGE, UserRightType.ChangeHistory },
			{ FeatureTypeWebApi.VIEW_MANDATORY_OVERTIME, UserRightType.AdministrateMandatoryOvertime },
			{ FeatureTypeWebApi.EDIT_MANDATORY_OVERTIME, UserRightType.AdministrateMandatoryOvertime },
			{ FeatureTypeWebApi.BookingFillings_FillingStaffGrouping_GetBookingsForCostUnit, UserRightType.SeeTimeBookings },
			{ FeatureTypeWebApi.BsmCreditedTimeOverview, UserRightType.SeeTimeBalances },
			{ FeatureTypeWebApi.BsmTimeAccountTrend, UserRightType.SeeTimeBalances },
			{ FeatureTypeWebApi.GenerateWorkingDayListForAllStaff, UserRightType.SeeWorkingDayList },
			{ FeatureTypeWebApi.EvaluationExtensionSiteEvaluationGTM, UserRightType.PerformEvaluationExport },
			{ FeatureTypeWebApi.ShowStaffDataExport, UserRightType.ExportStaffData },
			{ FeatureTypeWebApi.EditStaffDataExport, UserRightType.ExportStaffData },
			{ FeatureTypeWebApi.ExecuteStaffDataExport, UserRightType.ExportStaffData },
			{ FeatureTypeWebApi.ExportPayrollSystemConfigurationRead, UserRightType.SeePayrollSystemExportSettings },
			{ FeatureTypeWebApi.ExportPayrollSystemRead, UserRightType.SeePayrollSystemExportSettings },
			{ FeatureTypeWebApi.GetDalugConfiguration, UserRightType.SeePayrollSystemExportSettings },
			{ FeatureTypeWebApi.Dalug_Export_Definition_Read, UserRightType.SeePayrollSystemExportSettings },
			{ FeatureTypeWebApi.GetLexwareExportDefinitions, UserRightType.SeePayrollSystemExportSettings },
			{ FeatureTypeWebApi.ExportDefinition_LodasDefinitions_V, UserRightType.SeePayrollSystemExportSettings },
			{ FeatureTypeWebApi.ExportDefinition_V, UserRightType.SeePayrollSystemExportSettings },
			{ FeatureTypeWebApi.ViewExportDefinitionOfContract, UserRightType.SeePayrollSystemExportSettings },
			{ FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport_Lexware_DeviantStaffNumbers_View, UserRightType.SeePayrollSystemExportSettings },
			{ FeatureTypeWebApi.ExportPayrollSystemConfigurationEdit, UserRightType.AdministratePayrollSystemExportSettings },
			{ FeatureTypeWebApi.ExportPayrollSystemEdit, UserRightType.AdministratePayrollSystemExportSettings },
			{ FeatureTypeWebApi.SetDalugConfiguration, UserRightType.AdministratePayrollSystemExportSettings },
			{ FeatureTypeWebApi.Dalug_Export_Definition_Edit, UserRightType.AdministratePayrollSystemExportSettings },
			{ FeatureTypeWebApi.EditLexwareExportDefinitions, UserRightType.AdministratePayrollSystemExportSettings },
			{ FeatureTypeWebApi.ExportDefinition_LodasDefinitions_ED, UserRightType.AdministratePayrollSystemExportSettings },
			{ FeatureTypeWebApi.EditExportDefinitionOfContract, UserRightType.AdministratePayrollSystemExportSettings },
			{ FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport_Lexware_DeviantStaffNumbers_Edit, UserRightType.AdministratePayrollSystemExportSettings },
			{ FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport, UserRightType.PerformPayrollSystemExport },
			{ FeatureTypeWebApi.ExportPayrollSystemExecutionRead, UserRightType.PerformPayrollSystemExport },
			{ FeatureTypeWebApi.Payroll_Export_Start, UserRightType.PerformPayrollSystemExport },
			{ FeatureTypeWebApi.PayrollSystemExportWageTypeCapturingGenerateNewStaff, UserRightType.PerformPayrollSystemExport },
			{ FeatureTypeWebApi.Lodas_Export_Preview_Generate, UserRightType.PerformPayrollSystemExport },
			{ FeatureTypeWebApi.Workflow_Basic_GetAll_Own, UserRightType.UseWorkflowOverview },
			{ FeatureTypeWebApi.Workflow_GetOverview_ForAllStaff, UserRightType.UseWorkflowOverview },
			{ FeatureTypeWebApi.TimeBookingWorkflow_Overview, UserRightType.UseWorkflowOverview },
			{ FeatureTypeWebApi.Workflow_GetTask, UserRightType.SeeUsersWithAvailableTaskOfSpecificWorkflow },
			{ FeatureTypeWebApi.WorkflowTaskGetOwn, UserRightType.SeeOwnWorkflowTasks },
			{ FeatureTypeWebApi.Workflow_Basic_GetGlobalSettings, UserRightType.SeeBusinessProgramParameter },
			{ FeatureTypeWebApi.Workflow_Basic_SetGlobalSettings, UserRightType.ChangeBusinessProgramParameter },
			{ FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Create, UserRightType.InitiateTimeBookingWorkflow },
			{ FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Read, UserRightType.UseWorkflowOverview },
			{ FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Preexamine, UserRightType.PreexamineTimeBookingWorkflows },
			{ FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Examine, UserRightType.ExamineTimeBookingWorkflows },
			{ FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Approve, UserRightType.ApproveTimeBookingWorkflows },
			{ FeatureTypeWebApi.SupplementTimeBookingsWorkflow_Conclude, UserRightType.CompleteTimeBookingWorkflows },
			{ FeatureTypeWebApi.WorkflowTimeBookingDeleteCreate, UserRightType.InitiateTimeBookingWorkflow },
			{ FeatureTypeWebApi.WorkflowTimeBookingDeleteGet, UserRightType.UseWorkflowOverview },
			{ FeatureTypeWebApi.WorkflowTimeBookingDeletePreexamine, UserRightType.PreexamineTimeBookingWorkflows },
			{ FeatureTypeWebApi.WorkflowTimeBookingDeleteExamine, UserRightType.ExamineTimeBookingWorkflows },
			{ FeatureTypeWebApi.WorkflowTimeBookingDeleteApprove, UserRightType.ApproveTimeBookingWorkflows },
			{ FeatureTypeWebApi.WorkflowTimeBookingDeleteConclude, UserRightType.CompleteTimeBookingWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationPreexamine, UserRightType.PreexamineAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationExamine, UserRightType.ExamineAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationApprove, UserRightType.ApproveAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationConclude, UserRightType.CompleteAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowAbsencePreexamine, UserRightType.PreexamineAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowAbsenceExamine, UserRightType.ExamineAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowAbsenceApprove, UserRightType.ApproveAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowAbsenceConclude, UserRightType.CompleteAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationIncreasePreexamine, UserRightType.PreexamineAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationIncreaseExamine, UserRightType.ExamineAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationIncreaseApprove, UserRightType.ApproveAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationIncreaseConclude, UserRightType.CompleteAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationPendingPreexamine, UserRightType.PreexamineAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationPendingExamine, UserRightType.ExamineAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationPendingApprove, UserRightType.ApproveAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowVacationPendingConclude, UserRightType.CompleteAbsenceWorkflows },
			{ FeatureTypeWebApi.AbsenceAssist, UserRightType.InitiateCustomAbsenceWorkflow },
			{ FeatureTypeWebApi.AbsenceAssist_CatalogManagement, UserRightType.SeeBusinessProgramParameter },
			{ FeatureTypeWebApi.AbsenceAssist_CatalogManagement_Edit, UserRightType.ChangeBusinessProgramParameter },
			{ FeatureTypeWebApi.AbsenceAssist_CatalogManagement_Delete, UserRightType.DeleteCustomWorkflowTypes },
			{ FeatureTypeWebApi.AbsenceAssist_Settings_View, UserRightType.SeeBusinessProgramParameter },
			{ FeatureTypeWebApi.AbsenceAssist_Settings, UserRightType.ChangeBusinessProgramParameter },
			{ FeatureTypeWebApi.WorkflowCustomAbsencePreexamine, UserRightType.PreexamineCustomAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowCustomAbsenceExamine, UserRightType.ExamineCustomAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowCustomAbsenceApprove, UserRightType.ApproveCustomAbsenceWorkflows },
			{ FeatureTypeWebApi.WorkflowCustomAbsenceConclude, UserRightType.CompleteCustomAbsenceWorkflows },
			{ FeatureTypeWebApi.ViewShiftScheduling, UserRightType.AdministrateWorkingTimeRules },
			{ FeatureTypeWebApi.CreateShiftScheduling, UserRightType.AdministrateWorkingTimeRules },
			{ FeatureTypeWebApi.EditShiftScheduling, UserRightType.AdministrateWorkingTimeRules },
			{ FeatureTypeWebApi.DeleteShiftScheduling, UserRightType.AdministrateWorkingTimeRules },
			{ FeatureTypeWebApi.ALLOW_SHIFT_GROUP_MANAGEMENT_READ, UserRightType.SeeShiftAllocation },
			{ FeatureTypeWebApi.ViewShiftAssignments, UserRightType.SeeShiftAllocation },
			{ FeatureTypeWebApi.ViewShiftScheduleAssignmentToStaff, UserRightType.SeeShiftAllocation },
			{ FeatureTypeWebApi.ALLOW_SHIFT_GROUP_MANAGEMENT_MANAGE, UserRightType.EditShiftAllocation },
			{ FeatureTypeWebApi.VisualizeShiftScheduling, UserRightType.SeeShiftScheduleVisualization },
			{ FeatureTypeWebApi.VisualizeShiftAssignments, UserRightType.SeeShiftScheduleWithStaffAssignmentVisualization },
			{ FeatureTypeWebApi.StaffAppOrdersTimeBookingViaApp, UserRightType.DoTimebooking },
		};

		/// <summary>
		/// Used on every check, so it is taken directly. The cores below are Lazy and are created
		/// only when a check needs them; for example, the group absence core is created only for a
		/// StaffGroupAbsence resource.
		/// </summary>
		private readonly IFeatureCore featureCore;
		private readonly Lazy<IUserCore> lazyUserCore;
		private readonly Lazy<IStaffCore> lazyStaffCore;
		private readonly Lazy<IUserRightHandlerForStaffGroups> lazyUserRightHandlerForStaffGroups;
		private readonly Lazy<IStaffGroupCoreBase> lazyStaffGroupCore;
		private readonly Lazy<IGroupAbsenceCoreBase> lazyGroupAbsenceCore;
		private readonly Lazy<IGroupMandatoryOvertimeCoreBase> lazyGroupMandatoryOvertimeCore;
		private readonly Lazy<IGetWorkflowCoreBase> lazyGetWorkflowCore;

		/// <summary>
		/// The usable features per user, read once per handler (a handler lives for one request or one job).
		/// </summary>
		private readonly IDictionary<long, UserRightsWithAccessableStaffResources> usableFeaturesOfUsers = new Dictionary<long, UserRightsWithAccessableStaffResources>();

		/// <summary>
		/// Only stores the dependencies; no Lazy is evaluated here.
		/// </summary>
		public FeatureHandler(
			IFeatureCore featureCore,
			Lazy<IUserCore> lazyUserCore,
			Lazy<IStaffCore> lazyStaffCore,
			Lazy<IUserRightHandlerForStaffGroups> lazyUserRightHandlerForStaffGroups,
			Lazy<IStaffGroupCoreBase> lazyStaffGroupCore,
			Lazy<IGroupAbsenceCoreBase> lazyGroupAbsenceCore,
			Lazy<IGroupMandatoryOvertimeCoreBase> lazyGroupMandatoryOvertimeCore,
			Lazy<IGetWorkflowCoreBase> lazyGetWorkflowCore)
		{
			this.featureCore = featureCore;
			this.lazyUserCore = lazyUserCore;
			this.lazyStaffCore = lazyStaffCore;
			this.lazyUserRightHandlerForStaffGroups = lazyUserRightHandlerForStaffGroups;
			this.lazyStaffGroupCore = lazyStaffGroupCore;
			this.lazyGroupAbsenceCore = lazyGroupAbsenceCore;
			this.lazyGroupMandatoryOvertimeCore = lazyGroupMandatoryOvertimeCore;
			this.lazyGetWorkflowCore = lazyGetWorkflowCore;
		}

		/// <summary>
		/// Without a staffId, the answer only says whether a role of the user grants the feature's
		/// user right; with one, that staff must also be reachable. For example, a user whose right
		/// comes only with OwnStaff gets true for null and true for the own staff id. The same user
		/// gets false for another staff id unless a staff group right covers it.
		/// </summary>
		public async Task<bool> CanUserUseFeatureAsync(long userId, FeatureTypeWebApi feature, long? staffId = null, CancellationToken cancellationToken = default)
		{
			IList<StaffAccessRightDto> accessRights = await GetAccessRightsAsync(userId, feature, cancellationToken);

			if (accessRights == null)
			{
				return false;
			}

			// The null check comes first, so no staff lookup is made when no staff is asked for.
			return staffId == null || await IsStaffAccessableAsync(userId, accessRights, staffId.Value, cancellationToken);
		}

		/// <summary>
		/// Maps each resource type onto a staff check or a staff group check, using the access
		/// rights of the feature. A user without the feature's right gets false before the resource
		/// type is looked at, even for a type the switch does not handle.
		/// </summary>
		public async Task<bool> CanUserAccessResourceAsync(long userId, FeatureTypeWebApi feature, ResourceType resourceType, long resourceId, CancellationToken cancellationToken = default)
		{
			IList<StaffAccessRightDto> accessRights = await GetAccessRightsAsync(userId, feature, cancellationToken);

			if (accessRights == null)
			{
				return false;
			}

			switch (resourceType)
			{
				case ResourceType.Staff:
					return await IsStaffAccessableAsync(userId, accessRights, resourceId, cancellationToken);
				case ResourceType.StaffGroup:
					return IsStaffGroupAccessable(accessRights, resourceId);
				case ResourceType.StaffGroupAbsence:
					// A group absence is judged by the staff group it belongs to, which the group
					// absence core gives for the resource id.
					return IsStaffGroupAccessable(accessRights, await lazyGroupAbsenceCore.Value.GetStaffGroupIdOfGroupAbsenceAsync(resourceId, cancellationToken));
				case ResourceType.STAFF_GROUP_MANDATORY_OVERTIME:
					// Mandatory overtime is judged the same way; this core call is synchronous.
					return IsStaffGroupAccessable(accessRights, lazyGroupMandatoryOvertimeCore.Value.GetStaffGroupIdOfMandatoryOvertime(resourceId));
				case ResourceType.STAFF_GROUP_ASSIGNMENT_AND_STAFF_GROUPS_FROM_STAFF_DELETABLE_FOR_CURRENT_STAFF:
					// Here the staff group core turns the resource id into a staff id, and the
					// staff check decides.
					return await IsStaffAccessableAsync(userId, accessRights, lazyStaffGroupCore.Value.GetStaffId(resourceId), cancellationToken);
				case ResourceType.Workflow:
				// Each staff of the workflow is checked in turn, and the first one not reachable
				// ends the loop with false. A workflow for which the core lists no staff yields
				// true.
				case ResourceType.SupplementTimeBookingsWorkflow:
					// A workflow is accessable when every staff it concerns is.
					foreach (long staffIdOfWorkflow in await lazyGetWorkflowCore.Value.GetStaffResourcesOfWorkflowAsync(resourceId, cancellationToken))
					{
						if (!await IsStaffAccessableAsync(userId, accessRights, staffIdOfWorkflow, cancellationToken))
						{
							return false;
						}
					}

					return true;
				default:
					// Reached only after the user right was found, so an unhandled type surfaces
					// as an exception rather than as a refusal.
					throw new NotSupportedException($"resource type {resourceType} is not supported");
			}
		}

		/// <summary>
		/// Walks the static table and keeps each feature whose user right appears among the user's
		/// usable features, pairing it with the access rights of that right. Features that share a
		/// right therefore carry the same access rights. The list is materialized, so the caller
		/// gets a fixed result.
		/// </summary>
		public async Task<IEnumerable<MinimumFeatureBindingModel>> GetFeaturesOfUserAsync(long userId, CancellationToken cancellationToken = default)
		{
			UserRightsWithAccessableStaffResources usableFeatures = await GetUsableFeaturesAsync(userId, cancellationToken);

			return userRightsOfFeatures
				.Where(featureAndUserRight => usableFeatures.ContainsKey(featureAndUserRight.Value))
				.Select(featureAndUserRight => new MinimumFeatureBindingModel(featureAndUserRight.Key, usableFeatures[featureAndUserRight.Value]))
				.ToList();
		}

		/// <summary>
		/// Asks about every user id the user core gives, checking the feature without a staff. Each
		/// checked user's usable features are read once and stay in this handler's dictionary, so
		/// afterwards the handler holds the rights of all users.
		/// </summary>
		public async Task<IEnumerable<long>> GetIdsOfUserWhoCanUseFeatureAsync(FeatureTypeWebApi feature, CancellationToken cancellationToken = default)
		{
			var idsOfUsers = new List<long>();

			foreach (long userId in await lazyUserCore.Value.GetIdsOfUsersAsync(cancellationToken))
			{
				if (await CanUserUseFeatureAsync(userId, feature, null, cancellationToken))
				{
					idsOfUsers.Add(userId);
				}
			}

			return idsOfUsers;
		}

		/// <summary>
		/// An all-staff right gives every staff group. Otherwise only the groups named by
		/// StaffOfStaffGroups rights are passed on, and the staff grouping module's handler widens
		/// them. A user whose right comes only with OwnStaff gets no groups.
		/// </summary>
		public async Task<IEnumerable<MinimumStaffGroupDto>> GetAccessableStaffGroupsForFeatureAsync(long userId, FeatureTypeWebApi feature, CancellationToken cancellationToken = default)
		{
			IList<StaffAccessRightDto> accessRights = await GetAccessRightsAsync(userId, feature, cancellationToken);

			if (accessRights == null)
			{
				return Enumerable.Empty<MinimumStaffGroupDto>();
			}

			if (accessRights.Any(accessRight => accessRight.Type == StaffAccessRightType.AllStaff))
			{
				return lazyStaffGroupCore.Value.GetMinimumStaffGroups().ToList();
			}

			IList<long> explicitlyAccessableStaffGroupIds = GetIdsOfAccessableStaffGroups(accessRights);

			// An empty id list returns an empty result without creating the staff grouping
			// handler.
			return explicitlyAccessableStaffGroupIds.Any()
				? lazyUserRightHandlerForStaffGroups.Value.GetAccessableStaffGroups(explicitlyAccessableStaffGroupIds)
				: Enumerable.Empty<MinimumStaffGroupDto>();
		}

		/// <summary>
		/// The staff the user may use the feature on. Without <paramref name="limitToAtLeastReadOnlyPermissionGroup"/> a user who may
		/// use the feature gets all staff; with it only the staff the role assignments of the feature's user right grant. Active
		/// and inactive staff are both given.
		/// </summary>
		public async Task<IEnumerable<StaffDto>> GetAccessableStaffForFeatureAsync(long userId, FeatureTypeWebApi feature, bool limitToAtLeastReadOnlyPermissionGroup, CancellationToken cancellationToken = default)
		{
			IList<StaffAccessRightDto> accessRights = await GetAccessRightsAsync(userId, feature, cancellationToken);

			if (accessRights == null)
			{
				return Enumerable.Empty<StaffDto>();
			}

			// Without the limit, any user who holds the right gets all staff, the same as with an
			// all-staff right. The cast of null picks the GetStaffAsync overload that takes a
			// bool? filter, and passing no filter yields both active and inactive staff.
			if (!limitToAtLeastReadOnlyPermissionGroup || accessRights.Any(accessRight => accessRight.Type == StaffAccessRightType.AllStaff))
			{
				return (await lazyStaffCore.Value.GetStaffAsync((bool?)null, cancellationToken)).ToList();
			}

			var accessableStaff = new List<StaffDto>();

			if (accessRights.Any(accessRight => accessRight.Type == StaffAccessRightType.OwnStaff))
			{
				long ownStaffId = await lazyStaffCore.Value.GetStaffIdOfUserAsync(userId, cancellationToken);

				// An id of 0 is treated as a user without staff, and no own staff is added.
				if (ownStaffId != 0)
				{
					accessableStaff.Add(await lazyStaffCore.Value.GetStaffAsync(ownStaffId, cancellationToken));
				}
			}

			IList<long> staffGroupIds = GetIdsOfAccessableStaffGroups(accessRights);

			if (staffGroupIds.Any())
			{
				// Adds the staff of the granted groups, widened by the staff grouping handler; the
				// second argument is null here, as in IsStaffAccessableAsync.
				accessableStaff.AddRange(await lazyUserRightHandlerForStaffGroups.Value.GetAccessableStaffAsync(staffGroupIds, null, cancellationToken));
			}

			// Own staff and group staff may overlap. Grouping by Id keeps the first object of
			// each, so own staff 7 that is also in a granted group appears once, as the object
			// read for the own staff.
			return accessableStaff.GroupBy(staff => staff.Id).Select(group => group.First()).ToList();
		}

		/// <summary>
		/// The staff access rights that the role assignments grant with the user right of the feature, or null when no role of
		/// the user grants it.
		/// </summary>
		private async Task<IList<StaffAccessRightDto>> GetAccessRightsAsync(long userId, FeatureTypeWebApi feature, CancellationToken cancellationToken)
		{
			// Both lookups are needed: the table gives the right the feature needs, and the usable
			// features give what the user's roles grant for that right.
			UserRightsWithAccessableStaffResources usableFeatures = await GetUsableFeaturesAsync(userId, cancellationToken);

			// Null, not an empty list, marks a right the user lacks; callers test for null before
			// looking at staff.
			return usableFeatures.TryGetValue(userRightsOfFeatures[feature], out IList<StaffAccessRightDto> accessRights) ? accessRights : null;
		}

		/// <summary>
		/// Reads the user's usable features once per handler and keeps them under the user id. If
		/// the core call throws, nothing is stored, and the next call asks the core again.
		/// </summary>
		private async Task<UserRightsWithAccessableStaffResources> GetUsableFeaturesAsync(long userId, CancellationToken cancellationToken)
		{
			if (!usableFeaturesOfUsers.TryGetValue(userId, out UserRightsWithAccessableStaffResources usableFeatures))
			{
				usableFeatures = await featureCore.GetUsableFeaturesAsync(userId, cancellationToken);
				usableFeaturesOfUsers[userId] = usableFeatures;
			}

			return usableFeatures;
		}

		/// <summary>
		/// Tries the rights from cheapest to dearest. An all-staff right needs no lookup and an
		/// own-staff right needs one staff id lookup. Only after both are all staff of the granted
		/// groups loaded and searched for the id.
		/// </summary>
		private async Task<bool> IsStaffAccessableAsync(long userId, IList<StaffAccessRightDto> accessRights, long staffId, CancellationToken cancellationToken)
		{
			if (accessRights.Any(accessRight => accessRight.Type == StaffAccessRightType.AllStaff))
			{
				return true;
			}

			// The && makes the own staff id lookup happen only when an own-staff right exists.
			if (accessRights.Any(accessRight => accessRight.Type == StaffAccessRightType.OwnStaff)
			    && await lazyStaffCore.Value.GetStaffIdOfUserAsync(userId, cancellationToken) == staffId)
			{
				return true;
			}

			IList<long> staffGroupIds = GetIdsOfAccessableStaffGroups(accessRights);

			// Returns false at once when no staff group right exists, so the group handler is not
			// created for such users.
			return staffGroupIds.Any()
			       && (await lazyUserRightHandlerForStaffGroups.Value.GetAccessableStaffAsync(staffGroupIds, null, cancellationToken)).Any(staff => staff.Id == staffId);
		}

		/// <summary>
		/// Only an all-staff right or a staff group right counts; an own-staff right never grants a
		/// staff group. The group must be among the granted groups as widened by the staff grouping
		/// handler, compared by StaffGroupId.
		/// </summary>
		private bool IsStaffGroupAccessable(IList<StaffAccessRightDto> accessRights, long staffGroupId)
		{
			if (accessRights.Any(accessRight => accessRight.Type == StaffAccessRightType.AllStaff))
			{
				return true;
			}

			IList<long> staffGroupIds = GetIdsOfAccessableStaffGroups(accessRights);

			return staffGroupIds.Any()
			       && lazyUserRightHandlerForStaffGroups.Value.GetAccessableStaffGroups(staffGroupIds).Any(staffGroup => staffGroup.StaffGroupId == staffGroupId);
		}

		/// <summary>
		/// Gathers the ids of every StaffOfStaffGroups right into one list, each id once; for
		/// example, rights with ids {1, 2} and {2, 5} give 1, 2 and 5. Other right types add
		/// nothing, and an empty result makes callers skip the group handler.
		/// </summary>
		private static IList<long> GetIdsOfAccessableStaffGroups(IEnumerable<StaffAccessRightDto> accessRights)
		{
			return accessRights
				.Where(accessRight => accessRight.Type == StaffAccessRightType.StaffOfStaffGroups)
				.SelectMany(accessRight => accessRight.Ids)
				.Distinct()
				.ToList();
		}
	}
}
