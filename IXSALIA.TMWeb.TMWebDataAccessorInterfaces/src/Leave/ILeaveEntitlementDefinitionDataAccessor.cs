using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Leave;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Leave
{
    /// <summary>
    /// Data accessor for the manipulation of leave entitlement definitions.
    /// </summary>
    public interface ILeaveEntitlementDefinitionDataAccessor : IDisposable
    {
        /// <summary>
        /// Creates a leave entitlement definition.
        /// </summary>
        /// <param name="leaveEntitlementDefinitionToCreate">The leave entitlement definition to create.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The created leave entitlement definition.</returns>
        Task<LeaveEntitlementDefinitionDto> CreateLeaveEntitlementDefinitionAsync(LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToCreate,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the leave entitlement definition with the passed id.
        /// </summary>
        /// <param name="leaveEntitlementDefinitionId">The id of the leave entitlement definition.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The leave entitlement definition.</returns>
        Task<LeaveEntitlementDefinitionDto> GetLeaveEntitlementDefinitionAsync(long leaveEntitlementDefinitionId,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets all existing leave entitlement definitions.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The existing leave entitlement definitions.</returns>
        Task<IEnumerable<LeaveEntitlementDefinitionDto>> GetLeaveEntitlementDefinitionsAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Edits the passed leave entitlement definition.
        /// </summary>
        /// <param name="leaveEntitlementDefinitionToEdit">The leave entitlement definition to edit.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The edited leave entitlement definition.</returns>
        Task<LeaveEntitlementDefinitionDto> EditLeaveEntitlementDefinitionAsync(LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToEdit,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Deletes the leave entitlement definition with the passed id.
        /// </summary>
        /// <param name="leaveEntitlementDefinitionId">The id of the leave entitlement definition.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The deleted leave entitlement definition or NULL if no leave entitlement definition found.</returns>
        /// This operation must fail if the leave entitlement definition is still used for an year.
        Task<LeaveEntitlementDefinitionDto> DeleteLeaveEntitlementDefinitionAsync(long leaveEntitlementDefinitionId,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Tests whether the leave entitlement definition with the passed id is used for any year.
        /// </summary>
        /// <param name="leaveEntitlementDefinitionId">The id of the leave entitlement definition.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<bool> IsLeaveEntitlementDefinitionUsedAsync(long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Tests whether the leave entitlement definitions with the the passed ids are used for any year.
        /// </summary>
        /// <param name="leaveEntitlementDefinitionIds">The ids of the leave entitlement definitions.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A dictionary with ids of the leave entitlement definitions and boolean values declaring 
        /// whether the according leave entitlement definition is used for an year or not.
        /// </returns>
        Task<IDictionary<long, bool>> AreLeaveEntitlementDefinitionsUsedAsync(IEnumerable<long> leaveEntitlementDefinitionIds,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the the ids of all staff which have assigned an year with the passed leave entitlement definition id.
        /// </summary>
        /// <param name="leaveEntitlementDefinitionId">The id of the leave entitlement definition.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection with ids of all staff which have assigned the passed leave entitlement definition.</returns>
        Task<IEnumerable<long>> GetStaffWithAssignedLeaveEntitlementDefinitionAsync(long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default(CancellationToken));
    }
}
