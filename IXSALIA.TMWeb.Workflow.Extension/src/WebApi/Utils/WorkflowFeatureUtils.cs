/*
 * Works out which feature allows performing each task of a workflow, and turns a caller's feature
 * access rights into task configurations per workflow type. GetFeatureForPerformingWorkflowTask is
 * the lookup table from task type and workflow type to feature. The
 * GenerateConfigurationsForWorkflowTaskGeneration overloads walk every task type and look up the
 * matching feature among the given features. When any resource right of that feature is available,
 * they copy its All, Self, Group and staff group ids into a task entry.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Workflow;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using IXSALIA.TMWeb.Workflow.Extension.Model.Task;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.Utils {
	public static class WorkflowFeatureUtils {
		/// <summary>
		/// Only Preexamine, Examine, Approve and Conclude paired with the five listed workflow
		/// types have a feature. Every other pair returns null, and the generators below skip those
		/// task types.
		/// </summary>
		public static FeatureTypeWebApi? GetFeatureForPerformingWorkflowTask(WorkflowType workflowType, WorkflowTaskType taskType) {
			switch (taskType) {
				case WorkflowTaskType.Preexamine:
					switch (workflowType) {
						case WorkflowType.CreateLeaveAbsence:
							return FeatureTypeWebApi.WorkflowVacationPreexamine;
						case WorkflowType.Absence:
							return FeatureTypeWebApi.WorkflowAbsencePreexamine;
						case WorkflowType.VacationIncrease:
							return FeatureTypeWebApi.WorkflowVacationIncreasePreexamine;
						case WorkflowType.VacationPending:
							return FeatureTypeWebApi.WorkflowVacationPendingPreexamine;
						case WorkflowType.CreateCustomAbsenceWorkflow:
							return FeatureTypeWebApi.WorkflowCustomAbsencePreexamine;
						default:
							return null;
					}

				case WorkflowTaskType.Examine:
					switch (workflowType) {
						case WorkflowType.CreateLeaveAbsence:
							return FeatureTypeWebApi.WorkflowVacationExamine;
						case WorkflowType.Absence:
							return FeatureTypeWebApi.WorkflowAbsenceExamine;
						case WorkflowType.VacationIncrease:
							return FeatureTypeWebApi.WorkflowVacationIncreaseExamine;
						case WorkflowType.VacationPending:
							return FeatureTypeWebApi.WorkflowVacationPendingExamine;
						case WorkflowType.CreateCustomAbsenceWorkflow:
							return FeatureTypeWebApi.WorkflowCustomAbsenceExamine;
						default:
							return null;
					}

				case WorkflowTaskType.Approve:
					switch (workflowType) {
						case WorkflowType.CreateLeaveAbsence:
							return FeatureTypeWebApi.WorkflowVacationApprove;
						case WorkflowType.Absence:
							return FeatureTypeWebApi.WorkflowAbsenceApprove;
						case WorkflowType.VacationIncrease:
							return FeatureTypeWebApi.WorkflowVacationIncreaseApprove;
						case WorkflowType.VacationPending:
							return FeatureTypeWebApi.WorkflowVacationPendingApprove;
						case WorkflowType.CreateCustomAbsenceWorkflow:
							return FeatureTypeWebApi.WorkflowCustomAbsenceApprove;
						default:
							return null;
					}

				case WorkflowTaskType.Conclude:
					switch (workflowType) {
						case WorkflowType.CreateLeaveAbsence:
							return FeatureTypeWebApi.WorkflowVacationConclude;
						case WorkflowType.Absence:
							return FeatureTypeWebApi.WorkflowAbsenceConclude;
						case WorkflowType.VacationIncrease:
							return FeatureTypeWebApi.WorkflowVacationIncreaseConclude;
						case WorkflowType.VacationPending:
							return FeatureTypeWebApi.WorkflowVacationPendingConclude;
						case WorkflowType.CreateCustomAbsenceWorkflow:
							return FeatureTypeWebApi.WorkflowCustomAbsenceConclude;
						default:
							return null;
					}
			}

			// Reached for task types outside the four cases above.
			return null;
		}

		public static GetWorkflowsOfTypeForGeneratingTasksConfigurationDto GenerateConfigurationsForWorkflowTaskGeneration(WorkflowType workflowType, IEnumerable<MinimumFeatureBindingModel> features) {
			IList<AccessRightsForWorkflowTaskTypeDto> taskAccessRightsForTypes = new List<AccessRightsForWorkflowTaskTypeDto>();
			foreach (WorkflowTaskType taskType in EnumUtils.GetValues<WorkflowTaskType>()) {
				FeatureTypeWebApi? featureForPerformingWorkflowTask = GetFeatureForPerformingWorkflowTask(workflowType, taskType);
				if (featureForPerformingWorkflowTask is not null) {
					// Only the first feature of the wanted type is used, and the features sequence
					// is enumerated again for each task type that has a mapped feature.
					MinimumFeatureBindingModel? feature = features.FirstOrDefault(feature => feature.FeatureType == featureForPerformingWorkflowTask);
					// An absent feature, or one with no available resource right, adds no entry,
					// so its task type is left out. Example: for Absence, features holding
					// WorkflowAbsenceExamine with a right available and WorkflowAbsenceApprove
					// without one give a single Examine entry.
					if (feature is not null && feature.AccessableResources.IsAnyResourceRightAvailable) {
						taskAccessRightsForTypes.Add(new AccessRightsForWorkflowTaskTypeDto() {
							WorkflowTaskType = taskType,
							All = feature.AccessableResources.All,
							Self = feature.AccessableResources.Self,
							Group = feature.AccessableResources.Group,
							StaffGroupIds = feature.AccessableResources.StaffGroupIds
						});
					}
				}
			}

			// A configuration is returned even when no entry was added, with an empty
			// AccessRightsForTaskTypes.
			return new GetWorkflowsOfTypeForGeneratingTasksConfigurationDto() {
				Type = workflowType,
				AccessRightsForTaskTypes = taskAccessRightsForTypes
			};
		}
		public static IEnumerable<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto> GenerateConfigurationsForWorkflowTaskGeneration(IEnumerable<WorkflowType> workflowTypes, IEnumerable<MinimumFeatureBindingModel> features) {
			// ToList evaluates eagerly and gives one configuration per input type in input order,
			// duplicates included.
			return workflowTypes.Select(workflowType => GenerateConfigurationsForWorkflowTaskGeneration(workflowType, features)).ToList();
		}

		/// <summary>
		/// Covers every WorkflowTypeWebApi value rather than a given list of types.
		/// </summary>
		public static IEnumerable<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto> GenerateConfigurationsForWorkflowTaskGeneration(IEnumerable<MinimumFeatureBindingModel> features) {
			IList<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto> configurations = new List<GetWorkflowsOfTypeForGeneratingTasksConfigurationDto>();
			foreach (WorkflowTypeWebApi workflowTypeWebApi in EnumUtils.GetValues<WorkflowTypeWebApi>()) {
				// The cast keeps the underlying number, so this relies on WorkflowTypeWebApi and
				// WorkflowType sharing values. A value that matches no mapped workflow type gets
				// an empty rights list.
				WorkflowType workflowType = (WorkflowType)workflowTypeWebApi;
				IList<AccessRightsForWorkflowTaskTypeDto> taskAccessRightsForTypes = new List<AccessRightsForWorkflowTaskTypeDto>();
				// This repeats the single-type overload's loop, so a change to the entry rules
				// needs making in both places.
				foreach (WorkflowTaskType taskType in EnumUtils.GetValues<WorkflowTaskType>()) {
					FeatureTypeWebApi? featureForPerformingWorkflowTask = GetFeatureForPerformingWorkflowTask(workflowType, taskType);
					if (featureForPerformingWorkflowTask is not null) {
						MinimumFeatureBindingModel? feature = features.FirstOrDefault(feature => feature.FeatureType == featureForPerformingWorkflowTask);
						if (feature is not null && feature.AccessableResources.IsAnyResourceRightAvailable) {
							taskAccessRightsForTypes.Add(new AccessRightsForWorkflowTaskTypeDto() {
								WorkflowTaskType = taskType,
								All = feature.AccessableResources.All,
								Self = feature.AccessableResources.Self,
								Group = feature.AccessableResources.Group,
								StaffGroupIds = feature.AccessableResources.StaffGroupIds
							});
						}
					}
				}

				// One configuration is added per enum value, including those with no task entries.
				configurations.Add(new GetWorkflowsOfTypeForGeneratingTasksConfigurationDto() {
					Type = workflowType,
					AccessRightsForTaskTypes = taskAccessRightsForTypes
				});
			}

			return configurations;
		}
	}
}
