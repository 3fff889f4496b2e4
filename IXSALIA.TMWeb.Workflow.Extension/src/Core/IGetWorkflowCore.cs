using IXSALIA.TMWeb.TMWebModel.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Workflow;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    /// <summary>
    /// Read access to workflows, either single by id or filtered lists per staff, per staff group
    /// or for all staff.
    /// </summary>
    public interface IGetWorkflowCore : IGetWorkflowCoreBase
    {
        /// <summary>
        /// Getting a clean up version of the <see cref="WorkflowDto"/> with <see cref="WorkflowStateType" />s that the workflow passed through
        /// </summary>
        /// <param name="workflowId">unique id of the workflow</param>
        Task<WorkflowDto> GetSingleAsync(long workflowId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Getting a clean up version of the <see cref="WorkflowWithStaffDto"/> with <see cref="WorkflowStateType" />s that the workflow passed through
        /// </summary>
        /// <param name="workflowId">unique id of the workflow</param>
        Task<WorkflowWithStaffDto> GetSingleWithStaffAsync(long workflowId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Getting all <see cref="WorkflowDto"/>s of the given staff filtered by the provided settings
        /// </summary>
        /// <param name="staffId">unique id of the staff</param>
        /// <param name="maxPastWorkingDays">maximal working days in the past to filter the workflows by the working days values <see cref="WorkflowDto.WorkingDayStart"/> and <see cref="WorkflowDto.WorkingDayEnd"/> -
        /// passing a negative <see cref="int"/> or <c>null</c> leads to no filtering at all workflows get returned</param>
        Task<IEnumerable<WorkflowDto>> GetWorkflowsCreatedByStaffAsync(long staffId, int? maxPastWorkingDays = 730);

        /// <summary>
        /// Getting all <see cref="WorkflowWithStaffDto"/>s filtered by the provided settings
        /// </summary>
        /// <param name="datesFilter">filter the workflows by the filter settings for the working days values <see cref="WorkflowDto.WorkingDayStart"/> and <see cref="WorkflowDto.WorkingDayEnd"/></param>
        /// <param name="states">only return workflows that are in one of the states - passing <c>null</c> or an empty <see cref="IEnumerable{T}"/> leads to no filtering at all workflows get returned</param>
        /// <param name="workflowTypes">only return workflows that are also one of the following <see cref="WorkflowType"/> - passing <c>null</c> or an empty <see cref="IEnumerable{T}"/> leads to no filtering</param>
        Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForAllStaffAsync(WorkflowDateFilterSettings datesFilter = null,
            IEnumerable<WorkflowStateType> states = null, IEnumerable<WorkflowType> workflowTypes = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Getting all <see cref="WorkflowWithStaffDto"/>s of the given staffs also filtered by the provided settings
        /// </summary>
        /// <param name="staffId">only return workflows related to the staff with the given id as requestor</param>
        /// <param name="datesFilter">filter the workflows by the filter settings for the working days values <see cref="WorkflowDto.WorkingDayStart"/> and <see cref="WorkflowDto.WorkingDayEnd"/></param>
        /// <param name="states">only return workflows that are in one of the states - passing <c>null</c> or an empty <see cref="IEnumerable{T}"/> leads to no filtering at all workflows get returned</param>
        /// <param name="workflowTypes">only return workflows that are also one of the following <see cref="WorkflowType"/> - passing <c>null</c> or an empty <see cref="IEnumerable{T}"/> leads to no filtering</param>
        Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForSingleStaffAsync(long staffId,
            WorkflowDateFilterSettings datesFilter = null, IEnumerable<WorkflowStateType> states = null, IEnumerable<WorkflowType> workflowTypes = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Getting all <see cref="WorkflowWithStaffDto"/>s of the given staff group also filtered by the provided settings
        /// </summary>
        /// <param name="staffGroupId">only return workflows related to the staffs who belong to the given <see cref="TMWebModel.User.StaffGroupDto"/> as requestor</param>
        /// <param name="datesFilter">filter the workflows by the filter settings for the working days values <see cref="WorkflowDto.WorkingDayStart"/> and <see cref="WorkflowDto.WorkingDayEnd"/></param>
        /// <param name="states">only return workflows that are in one of the states - passing <c>null</c> or an empty <see cref="IEnumerable{T}"/> leads to no filtering at all workflows get returned</param>
        /// <param name="workflowTypes">only return workflows that are also one of the following <see cref="WorkflowType"/> - passing <c>null</c> or an empty <see cref="IEnumerable{T}"/> leads to no filtering</param>
        Task<IEnumerable<WorkflowWithStaffDto>> GetWorkflowsForStaffOfStaffGroupAsync(long staffGroupId,
            WorkflowDateFilterSettings datesFilter = null, IEnumerable<WorkflowStateType> states = null, IEnumerable<WorkflowType> workflowTypes = null, CancellationToken cancellationToken = default);
    }
}
