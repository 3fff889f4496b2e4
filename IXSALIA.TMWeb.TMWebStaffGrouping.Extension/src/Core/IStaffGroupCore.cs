using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;
using StaffDto = IXSALIA.TMWeb.TMWebModel.Staff.StaffAssignmentDto;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
    /// <summary>
    /// Central contract for staff groups, group types, type hierarchies and staff-to-group
    /// assignments; observers get lists of assignment change events.
    /// </summary>
    public interface IStaffGroupCore : IStaffGroupCoreBase, ITMWebObservable<IList<StaffGroupStaffAssignmentChangedEvent>>
    {
        StaffGroupDto CreateStaffGroup(StaffGroupDto staffGroup);
        Task<StaffGroupDto> DeleteStaffGroupAsync(long staffGroupId, CancellationToken cancellationToken = default);
        StaffGroupDto UpdateStaffGroup(StaffGroupDto staffGroup);
        StaffGroupDto GetStaffGroup(long id);
        /// <summary>
        /// GetAllStaffGroups and GetStaffGroups sit next to GetInactiveStaffGroups, so the two
        /// likely differ by whether inactive groups are included.
        /// </summary>
        IList<StaffGroupDto> GetAllStaffGroups();
        IList<StaffGroupDto> GetStaffGroups();

        /// <summary>
        /// Retrieves all inactive staff groups.
        /// </summary>
        /// <returns>all inactive staff groups.</returns>
        IList<StaffGroupDto> GetInactiveStaffGroups();
        IList<StaffGroupDto> GetAllStaffGroupsOfGroupType(long groupTypeId);
        IList<StaffGroupDto> GetStaffGroupsOfGroupTypeHierarchy(long groupTypeHierarchyId);
        IList<StaffGroupTypeDto> GetAllStaffGroupTypesOfGroupTypeHierarchy(long groupTypeHierarchyId);
        /// <summary>
        /// Returns the groups that could be placed above the given group in its hierarchy.
        /// </summary>
        IList<StaffGroupDto> GetAllPossibleHigherRankedStaffGroups(long groupId);
        /// <summary>
        /// The history is a list of dated assignments, so a group's higher-ranked group can change
        /// over time.
        /// </summary>
        IList<StaffGroupAssignmentDto> GetHigherRankedStaffGroupHistory(long staffGroupId);
        /// <summary>
        /// Implicit groups are resolved at a point in time, since the higher-ranked history is time
        /// dependent; this one walks upwards.
        /// </summary>
        IList<StaffGroupDto> GetAllImplicitStaffGroups(long staffGroupId, DateTime dateTime);
        /// <summary>
        /// Counterpart of GetAllImplicitStaffGroups that walks downwards to lower-ranked groups at
        /// the given time.
        /// </summary>
        IList<StaffGroupDto> GetAllImplicitStaffGroupsDownwards(long staffGroupId, DateTime dateTime);
        /// <summary>
        /// Takes the whole history list, which suggests the stored history is replaced by it rather
        /// than extended.
        /// </summary>
        void SetHigherRankedStaffGroupHistory(long groupId, IList<StaffGroupAssignmentDto> assignedHigherRankedGroups);

        /// <summary>
        ///     Sets a staff group's activity to either true or false.
        /// </summary>
        /// <param name="staffGroupId"> The id of the staff group to modify. </param>
        /// <param name="isActive"> The activity value to set. </param>
        Task SetStaffGroupActivityAsync(long staffGroupId, bool isActive, CancellationToken cancellationToken = default);

        #region GroupType

        /// <summary>
        /// Creates a group type without a hierarchy; use CreateStaffGroupTypeAndAssignToHierarchy
        /// to append one.
        /// </summary>
        StaffGroupTypeDto CreateStaffGroupType(StaffGroupTypeDto staffGroupType);

        /// <summary>
        ///     Creates a staff group type and appends it to the specified staff group type hierarchy.
        /// </summary>
        /// <param name="staffGroupType"> The staff group type to create. Its id will be overwritten with the new id. </param>
        /// <param name="staffGroupTypeHierarchyId"> The id of the staff group type hierarchy the staff group type shall be appended to. </param>
        /// <returns> The created staff group type with its new id. </returns>
        StaffGroupTypeDto CreateStaffGroupTypeAndAssignToHierarchy(StaffGroupTypeDto staffGroupType,
            long staffGroupTypeHierarchyId);

        StaffGroupTypeDto UpdateStaffGroupType(StaffGroupTypeDto staffGroupType);
        StaffGroupTypeDto DeleteStaffGroupType(long id);
        StaffGroupTypeDto GetStaffGroupType(long id);
        IList<StaffGroupTypeDto> GetStaffGroupTypes();

        /// <summary>
        ///     Returns the ungrouped staff group types as StaffGroupType DTO.
        /// </summary>
        /// <returns> all staff group types that are not assigned to a group type hierarchy </returns>
        IEnumerable<StaffGroupTypeDto> GetStaffGroupTypesWithoutHierarchy();

        /// <summary>
        ///     Calculates the union of all staff group types assigned to a staff group type hierarchy and
        ///     the ungrouped staff group types (aka the staff group types that are not assigned to a hierarchy).
        /// </summary>
        IEnumerable<StaffGroupTypeWithHierarchyDto> GetStaffGroupTypesWithHierarchy();

        #endregion

        #region GroupAssignment

        StaffGroupStaffAssignmentDto GetStaffGroupAssignment(long staffGroupAssignmentId);

        /// <summary>
        /// Explicit assignments are the ones stored directly; implicit ones are derived through the
        /// group hierarchy below.
        /// </summary>
        IList<StaffGroupStaffAssignmentDto>
            GetAllExplicitStaffGroupAssignments();

        IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignmentsOfStaff(long staffId);
        IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignmentsOfStaff(long staffId, Date date);

        IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignmentsOfStaff(long staffId,
            IDateFrame interval);

        IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignmentsOfStaffInHierarchy(long staffId,
            long groupTypeHierarchyId);

        IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignmentsOfStaffInGroupType(long staffId,
            long groupType);

        /// <summary>
        /// Current means assignments valid now, which per the staff selection remarks run with
        /// open-ended length.
        /// </summary>
        IList<StaffGroupStaffAssignmentDto> GetAllCurrentExplicitStaffGroupAssignmentsOfStaff(long staffId);

        /// <summary>
        /// Three overloads: an explicit interval, an open start date, or starting from the current
        /// date.
        /// </summary>
        Task<StaffGroupStaffAssignmentDto> AssignStaffGroupToStaffAsync(long staffId, long staffGroupId,
            IDateFrame interval, CancellationToken cancellationToken = default);

        Task<StaffGroupStaffAssignmentDto> AssignStaffGroupToStaffAsync(long staffId, long staffGroupId, Date from,
            CancellationToken cancellationToken = default);
        Task<StaffGroupStaffAssignmentDto> AssignStaffGroupToStaffFromNowOnAsync(long staffId, long staffGroupId,
            CancellationToken cancellationToken = default);
        Task<StaffGroupStaffAssignmentDto> DeleteStaffGroupAssignmentAsync(long id, CancellationToken cancellationToken = default);
        Task<StaffGroupStaffAssignmentDto> UpdateStaffGroupAssignmentAsync(StaffGroupStaffAssignmentDto assignment,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Ends the staff's membership from the given date for every group in the hierarchy, or in
        /// the group type in the next method.
        /// </summary>
        Task RemoveStaffFromStaffGroupTypeHierarchyAsync(long staffId, long groupTypeHierarchyId, Date from,
            CancellationToken cancellationToken = default);

        Task RemoveStaffFromStaffGroupTypeAsync(long staffId, long staffGroupType, Date from,
                CancellationToken cancellationToken = default);
        /// <summary>
        /// Removes the staff's assignments from the given date onward, instead of ending them at
        /// that date.
        /// </summary>
        Task DeleteStaffGroupAssignmentsFromAssignmentDateOnAsync(long staffId, Date date,
            CancellationToken cancellationToken = default);

        #endregion

        #region GroupAssignmentImplicitCalculation

        /// <summary>
        /// Calculates all current implicitly assigned staff group assignments of a staff asynchronously.
        /// </summary>
        /// <param name="staffId">the staff's id.</param>
        /// <param name="date">the date that should be used as a basis.</param>
        /// <param name="cancellationToken">a token that cancels the operation.</param>
        /// <returns>all current implicitly assigned staff group assignments.</returns>
        Task<IList<StaffGroupStaffAssignmentDto>> GetAllImplicitStaffGroupAssignmentsOfStaffAsync(long staffId,
            Date date, CancellationToken cancellationToken = default);

        /// <summary>
        /// Calculates all <see cref="StaffGroupStaffAssignmentDto"/> for a staff asynchronously for a given time.
        /// </summary>
        /// <param name="staffId">the staff's id.</param>
        /// <param name="workingDays">the time frame for which the assignments should be calculated.</param>
        /// <param name="cancellationToken">a token that cancels the operation.</param>
        /// <returns>all implicitly assigned staff group assignments.</returns>
        Task<AssignedGroupsPerStaff> GetAllImplicitlyAssignedStaffGroupOfStaffPerDayAsync(long staffId,
            IDateFrame workingDays, CancellationToken cancellationToken = default);

        /// <summary>
        ///     Returns all assigned staff of a staff group within a given dateinterval. Does not consider subgroups.
        /// </summary>
        /// <param name="staffGroupId"> The id of the requested staff group. </param>
        /// <param name="interval"> The time interval to check. </param>
        IDictionary<Date, IList<long>> GetAssignedStaffOfStaffGroupInDateRange(long staffGroupId,
            IDateFrame interval);

        /// <summary>
        /// Calculates all current implicitly staff group assignments of a specific staff asynchronously.
        /// </summary>
        /// <param name="staffId">the staff's id.</param>
        /// <param name="cancellationToken">a token that cancels the operation.</param>
        /// <returns>all current staff group assignments</returns>
        Task<IList<StaffGroupStaffAssignmentDto>> GetAllCurrentImplicitStaffGroupAssignmentsOfStaffAsync(long staffId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Calculates all current implicitly staff group assignments asynchronously.
        /// </summary>
        /// <param name="cancellationToken">a token that cancels the operation.</param>
        /// <returns>all current staff group assignments</returns>
        Task<IList<StaffGroupStaffAssignmentDto>> GetAllCurrentImplicitStaffGroupAssignmentsAsync(
            CancellationToken cancellationToken = default);

        #endregion

        #region StaffSelection

        /// <summary>
        /// Retrieves all <see cref="StaffAssignmentDto"/> of a particular staff group within a calculation month.
        ///
        ///     This method should _not_ be used in context when also the staff group's current staff members shall be retrieved,
        ///     because their current assignments will always be of infinity length so they would not depend on
        ///     the <see cref="calculationMonth"/> for retrieving their assignments.
        /// </summary>
        /// <param name="staffGroupId">the staff group who's staff shall be retrieved.</param>
        /// <param name="calculationMonth">the calculation month that should be used as the boundary for the staff assignments.</param>
        /// <param name="cancellationToken">a token that cancels the operation.</param>
        /// <returns>all <see cref="StaffAssignmentDto"/> of the staff group inside the calculation month.</returns>
        Task<IList<StaffDto>> GetAllStaffAssignmentsOfStaffGroupWithinCalculationMonthAsync(long staffGroupId,
            CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default);

        #endregion

        #region GroupTypeHierarchy

        /// <summary>
        /// Create and update take a separate modify DTO, while the read methods return
        /// StaffGroupTypeHierarchyDto.
        /// </summary>
        StaffGroupTypeHierarchyDto CreateStaffGroupTypeHierarchy(
            ModifyStaffGroupTypeHierarchyDto staffGroupTypeHierarchyToCreate);

        StaffGroupTypeHierarchyDto DeleteStaffGroupTypeHierarchy(long id);

        StaffGroupTypeHierarchyDto UpdateStaffGroupTypeHierarchy(
            ModifyStaffGroupTypeHierarchyDto staffGroupTypeHierarchyToEdit);

        StaffGroupTypeHierarchyDto GetStaffGroupTypeHierarchy(long id);
        /// <summary>
        /// The name keeps its misspelling; renaming it changes the contract for every implementer
        /// and caller.
        /// </summary>
        IList<StaffGroupTypeHierarchyDto> GetAllStaffGroupTypeHierachies();
        /// <summary>
        /// Looks up the hierarchy that contains the given staff group type.
        /// </summary>
        StaffGroupTypeHierarchyDto GetAssignedStaffGroupTypeHierarchy(long staffGroupTypeId);

        /// <summary>
        ///     Indicates whether or not a <see cref="StaffGroupType" /> is removable or not.
        /// </summary>
        /// <param name="staffGroupTypeId">the id of the requested staff group type.</param>
        /// <returns>true if the staff group type can be removed, otherwise false.</returns>
        /// <remarks>
        ///     If a staff group is created, the position of a staff group type assigned to a hierarchy can be changed.
        ///     This is needed because the user should be able to have their first staff group type position changed, but
        ///     they shouldn't be allowed to delete this first staff group type. That's the reason why it's implemented this way.
        /// </remarks>
        bool StaffGroupTypeCanBeRemovedFromHierarchy(long staffGroupTypeId);

        /// <summary>
        ///     Tells whether or not a <see cref="StaffGroupType" />'s position is changeable or not.
        /// </summary>
        /// <param name="staffGroupTypeId">the id of the requested staff group type.</param>
        /// <returns>true if the staff group type can be moved, otherwise false.</returns>
        /// <remarks>
        ///     If a staff group is created, the position of a staff group type assigned to a hierarchy can be changed.
        ///     This is needed because the user should be able to have their first staff group type position changed, but
        ///     they shouldn't be allowed to delete this first staff group type. That's the reason why it's implemented this way.
        /// </remarks>
        bool StaffGroupTypePositionCanBeChangedInHierarchy(long staffGroupTypeId);

        #endregion
    }
}
