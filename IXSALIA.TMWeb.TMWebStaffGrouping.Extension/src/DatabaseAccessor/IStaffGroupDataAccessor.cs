namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor
{
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
    using IXSALIA.TMWeb.TMWebModel.Staff;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
    using Itenso.TimePeriod;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Defines the methods to retrieve data regarding staff groups.
    /// </summary>
    public interface IStaffGroupDataAccessor : IDisposable
    {
        /// <summary>
        /// Create a StaffGroup and returns it.
        /// </summary>
        /// <param name="staffGroup">Staff group to create.</param>
        /// <returns>Created staff group.</returns>
        /// <exception cref="InvalidOperationException">If the staff group could not be saved successfully.</exception>
        StaffGroupDto CreateStaffGroup(
            StaffGroupDto staffGroup);

        /// <summary>
        /// Delete a StaffGroup and returns it.
        /// </summary>
        /// <param name="staffGroupId">Staff group id of staff group to delete.</param>
        /// <returns>Deleted staff group.</returns>
        /// <exception cref="InvalidOperationException">If the staff group could not be deleted successfully.</exception>
        StaffGroupDto DeleteStaffGroup(long staffGroupId);

        /// <summary>
        /// Updates a StaffGroup and returns it.
        /// </summary>
        /// <param name="staffGroup">Staff group to update.</param>
        /// <returns>Updated staff group.</returns>
        /// <exception cref="InvalidOperationException">If the staff group could not be updated successfully.</exception>
        StaffGroupDto UpdateStaffGroup(
            StaffGroupDto staffGroup);

        /// <summary>
        /// Get a staff group by id.
        /// </summary>
        /// <param name="id">ID of the staff group to get.</param>
        /// <returns>The staff group if found, otherwise null.</returns>
        /// <exception cref="InvalidOperationException">If the staff group could not be loaded successfully.</exception>
        StaffGroupDto GetStaffGroup(
            long id);

        /// <summary>
        /// Returns all staff groups.
        /// </summary>
        /// <returns>List of staff groups.</returns>
        /// <exception cref="InvalidOperationException">If the staff groups could not be loaded successfully.</exception>
        IList<StaffGroupDto> GetAllStaffGroups();

        /// <summary>
        /// Returns active staff groups.
        /// </summary>
        /// <returns>List of staff groups.</returns>
        /// <exception cref="InvalidOperationException">If the staff groups could not be loaded successfully.</exception>
        IList<StaffGroupDto> GetStaffGroups();

        /// <summary>
        /// Returns inactive staff groups.
        /// </summary>
        /// <returns>List of staff groups.</returns>
        /// <exception cref="InvalidOperationException">If the staff groups could not be loaded successfully.</exception>
        IList<StaffGroupDto> GetInactiveStaffGroups();

        /// <summary>
        /// Returns all staff groups of specified type.
        /// </summary>
        /// <param name="groupTypeId">The staff group type id.</param>
        /// <returns>List of all staff groups of type.</returns>
        /// <exception cref="InvalidOperationException">If the staff groups could not be loaded successfully.</exception>
        IList<StaffGroupDto> GetAllStaffGroupsOfGroupType(
            long groupTypeId);

        /// <summary>
        /// Returns a boolean indicating if the there exists StaffGroups for the given type.
        /// </summary>
        /// <param name="staffGroupTypeId">Type of the staff group.</param>
        /// <returns>True if one or more existing staff groups are found, otherwise False.</returns>
        /// <exception cref="InvalidOperationException">If the staff groups could not be loaded successfully.</exception>
        bool StaffGroupsOfTypeAreExistent(
            long staffGroupTypeId);

        /// <summary>
        /// Set the activity state of a staff group.
        /// </summary>
        /// <param name="staffGroupId">The staff group id.</param>
        /// <param name="isActive">Value indicating whethr the staff group should be active.</param>
        /// <param name="cancellationToken">The cancellation token to stop the task.</param>
        /// <returns>Task.</returns>
        /// <exception cref="InvalidOperationException">If the staff group could not be saved successfully.</exception>
        Task SetStaffGroupActivityAsync(
            long staffGroupId,
            bool isActive,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns a boolean indicating whether there exists any staff group that has the given number.
        /// </summary>
        /// <param name="staffGroupId">The staff group id, if the number should only be checked for a specific staff group.</param>
        /// <param name="number">The number that should be checked.</param>
        /// <returns>True if there are any staff groups with the same number, otherwise False.</returns>
        /// <exception cref="InvalidOperationException">If the staff group could not be loaded successfully.</exception>
        bool IsStaffGroupNumberAlreadyUsed(
            long? staffGroupId,
            long number);

        /// <summary>
        /// Returns a Collection of all staff group type ids.
        /// </summary>
        /// <returns>Collections of all staff group ids.</returns>
        /// <exception cref="InvalidOperationException">If the staff group ids could not be loaded successfully.</exception>
        IEnumerable<long> GetAllStaffGroupTypeIds();

        /// <summary>
        /// Create a StaffGroupType and returns it.
        /// </summary>
        /// <param name="staffGroupType">Staff group type to create.</param>
        /// <returns>Created staff group type.</returns>
        /// <exception cref="InvalidOperationException">If the staff group type could not be saved successfully.</exception>
        StaffGroupTypeDto CreateStaffGroupType(
            StaffGroupTypeDto staffGroupType);

        /// <summary>
        /// Delete a StaffGroupType and returns it.
        /// </summary>
        /// <param name="id">ID of the staff group type to delete.</param>
        /// <returns>Deleted staff group type.</returns>
        /// <exception cref="InvalidOperationException">If the staff group type could not be deleted successfully.</exception>
        StaffGroupTypeDto DeleteStaffGroupType(
            long id);

        /// <summary>
        /// Updates a StaffGroupType.
        /// </summary>
        /// <param name="staffGroupType">Staff group type to update.</param>
        /// <returns>Updated staff group type.</returns>
        /// <exception cref="InvalidOperationException">If the staff group type could not be saved successfully.</exception>
        StaffGroupTypeDto UpdateStaffGroupType(
            StaffGroupTypeDto staffGroupType);

        /// <summary>
        /// Get a staff group type by id.
        /// </summary>
        /// <param name="id">ID of the staff group type to get.</param>
        /// <returns>The staff group type if found, otherwise null.</returns>
        /// <exception cref="InvalidOperationException">If the staff group type could not be loaded successfully.</exception>
        StaffGroupTypeDto GetStaffGroupType(
            long id);

        /// <summary>
        /// Returns all staff group types.
        /// </summary>
        /// <returns>List of staff group types.</returns>
        /// <exception cref="InvalidOperationException">If the staff group types could not be loaded successfully.</exception>
        IList<StaffGroupTypeDto> GetStaffGroupTypes();

        /// <summary>
        /// Returns all staff group types without information about the hierarchy.
        /// </summary>
        /// <returns>List of staff group types.</returns>
        /// <exception cref="InvalidOperationException">If the staff group types could not be loaded successfully.</exception>
        IEnumerable<StaffGroupTypeDto> GetStaffGroupTypesWithoutHierarchy();

        /// <summary>
        /// Returns all staff group types with information about the hierarchy.
        /// </summary>
        /// <returns>List of staff group types.</returns>
        /// <exception cref="InvalidOperationException">If the staff group types could not be loaded successfully.</exception>
        IEnumerable<StaffGroupTypeWithHierarchyDto> GetStaffGroupTypesWithHierarchy();

        /// <summary>
        /// Returns the specified staff group assignment.
        /// </summary>
        /// <param name="id">The staff group assignment id.</param>
        /// <returns>The staff group assignment.</returns>
        /// <exception cref="InvalidOperationException">If the staff group assignment could not be loaded successfully.</exception>
        StaffGroupStaffAssignmentDto GetStaffGroupAssignment(
            long id);

        /// <summary>
        /// Deletes the specified staff group assignment.
        /// </summary>
        /// <param name="id">The staff group assignment id.</param>
        /// <returns>The deleted staff group assignment.</returns>
        /// <exception cref="InvalidOperationException">If the staff group assignment could not be deleted successfully.</exception>
        StaffGroupStaffAssignmentDto DeleteStaffGroupStaffAssignment(
            long id);

        /// <summary>
        /// Returns all staff assignments of the staff group.
        /// </summary>
        /// <param name="staffGroupId">The staff group id.</param>
        /// <param name="interval">The interval of the staff assignments.</param>
        /// <returns>The found staff assignments.</returns>
        /// <exception cref="InvalidOperationException">If the staff assignments could not be loaded successfully.</exception>
        IList<StaffAssignmentDto> GetAllStaffAssignmentsOfStaffGroupInInterval(
            long staffGroupId,
            ITimeFrame interval);

        /// <summary>
        /// Returns all staff group assignments of a staff.
        /// </summary>
        /// <param name="staffId">The staff id.</param>
        /// <returns>All staff group assignments.</returns>
        /// <exception cref="InvalidOperationException">If the staff group assignments could not be loaded successfully.</exception>
        IList<StaffGroupStaffAssignmentDto> GetAllStaffGroupAssignmentsOfStaff(
            long staffId);

        /// <summary>
        /// Returns all staff group assignments of a staff starting before the given date.
        /// </summary>
        /// <param name="staffId">The staff id.</param>
        /// <param name="date">The date.</param>
        /// <returns>All staff group assignments.</returns>
        /// <exception cref="InvalidOperationException">If the staff group assignments could not be loaded successfully.</exception>
        IList<StaffGroupStaffAssignmentDto> GetAllStaffGroupAssignmentsOfStaffStartingBefore(
            long staffId,
            Itenso.TimePeriod.Date date);

        /// <summary>
        /// Returns all staff group assignments of a staff that refer to the group type hierarchy.
        /// </summary>
        /// <param name="staffId">The staff id.</param>
        /// <param name="typeHierarchy">The type hierarchy id.</param>
        /// <returns>All staff group assignments.</returns>
        /// <exception cref="InvalidOperationException">If the staff group assignments could not be loaded successfully.</exception>
        IList<StaffGroupStaffAssignmentDto> GetAllStaffGroupAssignmentsOfStaffAndTypeHierarchy(
            long staffId,
            long typeHierarchy);

        /// <summary>
        /// Returns all staff group assignments.
        /// </summary>
        /// <returns>All staff group assignments.</returns>
        /// <exception cref="InvalidOperationException">If the staff group assignments could not be loaded successfully.</exception>
        IList<StaffGroupStaffAssignmentDto> GetAllStaffGroupAssignments();

        /// <summary>
        /// Returns all staff group assignments which are assigned to the given group type and staff.
        /// </summary>
        /// <param name="groupTypeId">The staff group type id.</param>
        /// <param name="staffId">The staff id.</param>
        /// <returns>All staff group assignments for group type and staff.</returns>
        /// <exception cref="InvalidOperationException">If the staff group assignments could not be loaded successfully.</exception>
        IList<StaffGroupStaffAssignmentDto> GetAllStaffGroupAssignmentsForGroupType(
            long groupTypeId,
            long staffId);

        /// <summary>
        /// Get all staff members that are not assigned to any staff group on the given date.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="staffActivity">The optional flag indicating that only active or inactive staff members should be returned.</param>
        /// <returns>The list of all staff members that are not assigned to any staff group.</returns>
        /// <exception cref="InvalidOperationException">If the staff members could not be loaded successfully.</exception>
        IList<StaffDto> GetStaffWithoutAssignedStaffGroup(
            Itenso.TimePeriod.Date date,
            bool? staffActivity = true);

        /// <summary>
        /// Returns all staff members that are not assigned to any staff group within the hierachy for the specified date.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="staffGroupTypeHierachy">The staff group type hierachy id.</param>
        /// <returns>The list of all staff members that are not assigned to any staff group in the hierachy.</returns>
        /// <exception cref="InvalidOperationException">If the staff members could not be loaded successfully.</exception>
        IEnumerable<StaffDto> GetStaffNotAssignedToStaffGroupsInTypeHierachy(
            Itenso.TimePeriod.Date date,
            long staffGroupTypeHierachy);

        /// <summary>
        /// Assign a staff group to a staff for a given time interval.
        /// </summary>
        /// <param name="staffId">Staff member with whom the staff group will be associated.</param>
        /// <param name="staffGroupId">Staff group that will be associated with the staff member.</param>
        /// <param name="interval">Time interval within which the association is valid.</param>
        /// <returns>The created staff group assignment.</returns>
        /// <exception cref="InvalidOperationException">If the staff group could not be assigned to the staff successfully.</exception>
        StaffGroupStaffAssignmentDto AssignStaffGroupToStaff(
            long staffId,
            long staffGroupId,
            IDateFrame interval);

        /// <summary>
        /// Updates the given staff group assignment.
        /// </summary>
        /// <param name="staffGroupAssignment">The staff group assignment that is updated.</param>
        /// <returns>The updated staff group assignment.</returns>
        /// <exception cref="InvalidOperationException">If the staff group could not be assigned to the staff successfully.</exception>
        StaffGroupStaffAssignmentDto UpdateStaffGroupStaffAssignment(
            StaffGroupStaffAssignmentDto staffGroupAssignment);

        /// <summary>
        /// Remove all staff group assignments from a staff of the given group type, including all corresponding child types.
        /// </summary>
        /// <param name="staffId">The staff id.</param>
        /// <param name="groupTypeId">The staff group type id.</param>
        /// <param name="from">The date until the staff group assignment should be removed (exclusive).</param>
        /// <returns>The removed staff group assignment.</returns>
        /// <exception cref="InvalidOperationException">If the staff group could not be removed from the staff successfully.</exception>
        StaffGroupStaffAssignmentDto RemoveStaffFromStaffGroupType(
            long staffId,
            long groupTypeId,
            Itenso.TimePeriod.Date from);

        /// <summary>
        /// Get all staff members from a staff group for a given date.
        /// </summary>
        /// <param name="staffGroupId">The staff group id.</param>
        /// <param name="date">The Date.</param>
        /// <param name="staffActivity">The staff activity (Leave blank for all staff).</param>
        /// <param name="cancellationToken">The cancellation token to stop the task.</param>
        /// <returns>All staff members in a staff group at the given date.</returns>
        /// <exception cref="InvalidOperationException">If the assigned staff members could not be loaded successfully.</exception>
        Task<IList<StaffDto>> GetAssignedStaffOfStaffGroupAsync(
            long staffGroupId,
            Itenso.TimePeriod.Date date,
            bool? staffActivity = true,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Get the Ids of all staff members from a staff group for a given date.
        /// </summary>
        /// <param name="staffGroupId">The staff group id.</param>
        /// <param name="date">The Date.</param>
        /// <param name="staffActivity">The staff activity (Leave blank for all staff).</param>
        /// <param name="cancellationToken">The cancellation token to stop the task.</param>
        /// <returns>All staff members in a staff group at the given date.</returns>
        /// <exception cref="InvalidOperationException">If the assigned staff members could not be loaded successfully.</exception>
        Task<IList<long>> GetIdsOfAssignedStaffOfStaffGroupAsync(
            long staffGroupId,
            Itenso.TimePeriod.Date date,
            bool? staffActivity = true,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Get all higher ranked staff group for a specific staff group.
        /// </summary>
        /// <param name="higherRankedStaffGroupHierarchyId">The staff group id for which the higher ranked staff groups should be found.</param>
        /// <returns>All higher ranked staff groups.</returns>
        /// <exception cref="InvalidOperationException">If the assigned staff groups could not be loaded successfully.</exception>
        IList<StaffGroupAssignmentDto> GetHigherRankedStaffGroupHistory(
            long higherRankedStaffGroupHierarchyId);

        /// <summary>
        /// Gets all staff group assignments with the given staff group as involved group.
        /// </summary>
        /// <param name="staffGroupId">The staff group id.</param>
        /// <returns>The staff group assignments with involved staff group.</returns>
        /// <exception cref="InvalidOperationException">If the assigned staff groups could not be loaded successfully.</exception>
        IEnumerable<StaffGroupAssignmentWithLowerRankedDto> GetStaffGroupAssignmentsWithInvolvedStaffGroup(
            long staffGroupId);

        /// <summary>
        /// Set or edit higher ranked staff group assignment.
        /// </summary>
        /// <param name="staffGroupAssignment">The staff group assignment.</param>
        /// <returns>The updated staff group assignment.</returns>
        /// <exception cref="InvalidOperationException">If the staff group assignment could not be loaded successfully.</exception>
        StaffGroupAssignmentWithLowerRankedDto UpdateStaffGroupAssignment(
            StaffGroupAssignmentWithLowerRankedDto staffGroupAssignment);

        /// <summary>
        /// Removes the staff group assignment.
        /// </summary>
        /// <param name="staffGroupAssignmentId">The staff group assignment id.</param>
        /// <returns>The removed staff group assignment.</returns>
        /// <exception cref="InvalidOperationException">If the staff group assignment could not be removed successfully.</exception>
        StaffGroupAssignmentWithLowerRankedDto DeleteStaffGroupAssignment(
            long staffGroupAssignmentId);

        /// <summary>
        /// Get all lower ranked groups of a specified staff group at the given date.
        /// </summary>
        /// <param name="staffGroupId">The higher ranked staff group id.</param>
        /// <param name="date">The date.</param>
        /// <returns>All lower ranked staff groups for the given date.</returns>
        /// <exception cref="InvalidOperationException">If the staff group could not be loaded successfully.</exception>
        IList<StaffGroupDto> GetAllLowerRankedStaffGroups(
            long staffGroupId,
            Itenso.TimePeriod.Date date);

        /// <summary>
        /// Sets the given lower ranked staff group assignments as higher ranked staff group for the given staff group.
        /// </summary>
        /// <param name="groupId">The higher ranked staff group id.</param>
        /// <param name="assignedHigherRankedGroups">The higher ranked groups that should be assigned to the staff group.</param>
        void SetHigherRankedStaffGroupHistory(
            long groupId,
            IList<StaffGroupAssignmentDto> assignedHigherRankedGroups);

        /// <summary>
        /// Create a StaffGroupTypeHierarchy and returns it.
        /// </summary>
        /// <param name="staffGroupTypeHierarchy">Staff group type hierarchy to create.</param>
        /// <returns>Created staff group type hierarchy.</returns>
        /// <exception cref="InvalidOperationException">If the staff group type hierarchy could not be created successfully.</exception>
        StaffGroupTypeHierarchyDto CreateStaffGroupTypeHierarchy(
            StaffGroupTypeHierarchyDto staffGroupTypeHierarchy);

        /// <summary>
        /// Delete a StaffGroupTypeHierarchy and returns it.
        /// </summary>
        /// <param name="id">ID of the staff group type hierarchy to delete.</param>
        /// <returns>Deleted staff group type hierarchy.</returns>
        /// <exception cref="InvalidOperationException">If the staff group type hierarchy could not be deleted successfully.</exception>
        StaffGroupTypeHierarchyDto DeleteStaffGroupTypeHierarchy(
            long id);

        /// <summary>
        /// Updates a StaffGroupTypeHierarchy.
        /// </summary>
        /// <param name="staffGroupTypeHierarchy">Staff group type hierarchy to update.</param>
        /// <returns>Updated staff group type hierarchy.</returns>
        /// <exception cref="InvalidOperationException">If the staff group type hierarchy could not be updated successfully.</exception>
        StaffGroupTypeHierarchyDto UpdateStaffGroupTypeHierarchy(
            StaffGroupTypeHierarchyDto staffGroupTypeHierarchy);

        /// <summary>
        /// Get a staff group type hierarchy by id.
        /// </summary>
        /// <param name="id">ID of the staff group type hierarchy to get.</param>
        /// <returns>The staff group type hierarchy if found, otherwise null.</returns>
        /// <exception cref="InvalidOperationException">If the staff group type hierarchy could not be loaded successfully.</exception>
        StaffGroupTypeHierarchyDto GetStaffGroupTypeHierarchy(
            long id);

        /// <summary>
        /// Get all staff group type hierarchies.
        /// </summary>
        /// <returns>All staff group type hierarchies.</returns>
        /// <exception cref="InvalidOperationException">If the staff group type hierarchy could not be loaded successfully.</exception>
        IList<StaffGroupTypeHierarchyDto> GetAllStaffGroupTypeHierarchies();

        /// <summary>
        /// Get the staff group type hierachy which contains the specified staff group type.
        /// </summary>
        /// <param name="staffGroupTypeId">The id of the staff group type.</param>
        /// <returns>The staff group type hierarchy that contains the given staff group type, null if the staff group type is not assigned to any hierachy.</returns>
        /// <exception cref="InvalidOperationException">If the staff group type hierarchy could not be loaded successfully.</exception>
        StaffGroupTypeHierarchyDto GetAssignedStaffGroupTypeHierarchy(
            long staffGroupTypeId);

        /// <summary>
        /// Returns the staff group types of the specified staff group type hierarchy.
        /// </summary>
        /// <param name="groupTypeHierarchyId">The id of the staff group type hierarchy.</param>
        /// <returns>The staff group types of the hierachy.</returns>
        /// <exception cref="InvalidOperationException">If the staff group types could not be loaded successfully.</exception>
        IList<StaffGroupTypeDto> GetAllStaffGroupTypesOfGroupTypeHierarchy(
            long groupTypeHierarchyId);
    }
}
