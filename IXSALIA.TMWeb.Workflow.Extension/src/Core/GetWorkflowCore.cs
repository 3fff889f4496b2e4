// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using DatabaseAccessor;
    using DatabaseAccessor.Absence;
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
    using Itenso.TimePeriod;
    using Model;
    using TMWebCoreInterfaces;
    using TMWebCoreInterfaces.Workflow;
    using TMWebModel.Workflow;

    /// <summary>
    /// Gets workflow data
    /// </summary>
    public class GetWorkflowCore : IGetWorkflowCore
    {
        #region fields

        /// <summary>
        /// The <see cref="IWorkflowDataAccessor"/> to be used
        /// </summary>
        private readonly IWorkflowDataAccessor workflowDataAccessor;

        /// <summary>
        /// The <see cref="IStaffGroupCoreBase"/> to be used
        /// </summary>
        private readonly IStaffGroupCoreBase staffGroupCoreBase;

        #endregion fields

        /// <summary>
        /// Both dependencies are stored as given. The staff-group core is used only to turn a staff
        /// group into staff ids.
        /// </summary>
        public GetWorkflowCore(IWorkflowDataAccessor workflowDataAccessor, IStaffGroupCoreBase staffGroupCoreBase)
        {
            this.workflowDataAccessor = workflowDataAccessor;
            this.staffGroupCoreBase = staffGroupCoreBase;
        }

        #region methods

        /// <summary>
        /// Get the resource ids of the staff involved in the designated workflow
        /// </summary>
        /// <param name="workflowId">Id of the workflow to lookup</param>
        /// <returns>A collection of resource ids</returns>
        public Task<IEnumerable<long>> GetStaffResourcesOfWorkflowAsync(long workflowId, CancellationToken cancellationToken = default)
        {
            // Pure pass-through. The workflow id is not validated here.
            return this.workflowDataAccessor.GetStaffResourcesOfWorkflowAsync(workflowId, cancellationToken);
        }

        /// <inheritdoc />
        public Task<WorkflowDto> GetSingleAsync(long workflowId, CancellationToken cancellationToken = default)
        {
            return this.workflowDataAccessor.GetSingleAsync(workflowId, cancellationToken);
        }

        /// <inheritdoc />
        public Task<WorkflowWithStaffDto> GetSingleWithStaffAsync(long workflowId, CancellationToken cancellationToken = default)
        {
            return this.workflowDataAccessor.GetSingleWithStaffAsync(workflowId, cancellationToken);
        }

        /// <inheritdoc />
        public Task<IEnumerable<WorkflowDto>> GetWorkflowsCreatedByStaffAsync(
            long staffId,
            // make sure that not more than 730 days are read by default
            int? maxPastWorkingDays = 730)
        {
            // A null limit leaves minDate null and passes it on as null, so passing null
            // explicitly turns off the default 730-day cut-off computed here.
            Date? minDate = null;
            if (maxPastWorkingDays.HasValue)
            {
                // The cut-off is computed from ItensoDateUtils.Now by ReduceDay with the raw
                // count. For example, the default 730 moves the minimum date 730 days back from
                // now.
                minDate = ItensoDateUtils.Now.ReduceDay(maxPastWorkingDays.Value);
            }

            // This accessor overload takes no cancellation token, and this method accepts none, so
            // the query cannot be cancelled from here.
            return this.workflowDataAccessor.GetWorkflowsCreatedByStaffAsync(staffId, minDate);
        }

        /// <inheritdoc />
        public Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForAllStaffAsync(
            WorkflowDateFilterSettings datesFilter = null,
            IEnumerable<WorkflowStateType> states = null,
            IEnumerable<WorkflowType> workflowTypes = null,
            CancellationToken cancellationToken = default)
        {
            // This calls the accessor's variant for all active staff. The cancellation token is
            // accepted but is not passed on to the accessor.
            return this.workflowDataAccessor.GetWorkflowsForAllActiveStaffAsync(datesFilter, states, workflowTypes);
        }

        /// <inheritdoc />
        public Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForSingleStaffAsync(
            long staffId,
            WorkflowDateFilterSettings datesFilter = null,
            IEnumerable<WorkflowStateType> states = null,
            IEnumerable<WorkflowType> workflowTypes = null,
            CancellationToken cancellationToken = default)
        {
            // A single staff id is wrapped into a one-element sequence and sent through the same
            // several-staff query as the staff-group path, so both share one filtering
            // implementation.
            return this.GetWorkflowsForSeveralStaffAsync(staffId.ToEnumerable(), datesFilter, states, workflowTypes);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForStaffOfStaffGroupAsync(
            long staffGroupId,
            WorkflowDateFilterSettings datesFilter = null,
            IEnumerable<WorkflowStateType> states = null,
            IEnumerable<WorkflowType> workflowTypes = null,
            CancellationToken cancellationToken = default)
        {
            // Group membership is resolved with ItensoDateUtils.Now as the reference date and true
            // as the third argument. The resulting ids then decide whose workflows are read.
            var staffIds = await this.staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(
                staffGroupId,
                ItensoDateUtils.Now,
                true,
                cancellationToken);

            // The group's staff ids go through the same shared query. The token reaches the group
            // lookup but not the workflow query.
            return await this.GetWorkflowsForSeveralStaffAsync(staffIds, datesFilter, states, workflowTypes);
        }

        /// <summary>
        /// Shared path for the single-staff and staff-group queries. Null filters are forwarded
        /// unchanged to the accessor.
        /// </summary>
        private Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForSeveralStaffAsync(
            IEnumerable<long> staffIds,
            WorkflowDateFilterSettings datesFilter,
            IEnumerable<WorkflowStateType> states,
            IEnumerable<WorkflowType> workflowTypes)
        {
            return this.workflowDataAccessor.GetWorkflowsForSeveralStaffAsync(staffIds, datesFilter, states, workflowTypes);
        }

        #endregion
    }
}
