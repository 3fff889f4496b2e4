/*
 * Maps a web API table type to the binding-model type used for it in the workflow module.
 * Workflow, WorkflowTask, WorkflowOfCurrentUser and CustomAbsenceWorkflowType each return one
 * fixed type.
 */
using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.ModelConverter.TableTypeToTypeConverter;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.CustomWorkflowType;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Overview;
using IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.ModelConverter {
	public class TableTypeToTypeConverterForWorkflowDistributionModule : ITableTypeToTypeConverterForWorkflowDistributionModule {
		public Type ConvertTableTypeToModelType(TableTypeWebApi tableType) {
			switch (tableType) {
				case TableTypeWebApi.Workflow:
					return typeof(WorkflowOfWorkflowOverviewBindingModel);
				case TableTypeWebApi.WorkflowTask:
					return typeof(WorkflowTaskBindingModel);
				case TableTypeWebApi.WorkflowOfCurrentUser:
					return typeof(GetWorkflowOfCurrentUserBindingModel);
				case TableTypeWebApi.CustomAbsenceWorkflowType:
					return typeof(GetCustomAbsenceWorkflowTypeBindingModel);

				default:
					// Any other table type throws InvalidOperationException naming the enum value,
					// so adding a table type to this module needs a case here.
					throw new InvalidOperationException("not supported table type: " + EnumUtils.GetNameOfValue(tableType));
			}
		}
	}
}
