/*
 * Manages staff groups, staff group types, type hierarchies and the dated assignment of staff to
 * groups, with almost all persistence delegated to staffGroupDataAccessor and the validation and
 * rank logic kept here. A type hierarchy is an ordered list of type ids whose first entry is the
 * highest rank. Each group points upward through a dated higher-ranked group history. Explicit
 * assignments are stored, and implicit ones are derived by walking that history upward and the
 * hierarchy's types downward. Writes that change a staff assignment first pass a time account
 * check on the affected date, and then push a change event to every subscribed observer through
 * InformSubscribers. Writes with several steps run inside a ReadCommitted transaction wrapper from
 * TransactionCore.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebException.StaffGroupManagement;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
    /// <summary>
    /// Serves as the staff group core service and as an observable source of assignment change
    /// events. Each event reaches observers as a one-element list.
    /// </summary>
    public class StaffGroupCore : TransactionCore, IStaffGroupCore, ITMWebObservable<IList<StaffGroupStaffAssignmentChangedEvent>>
    {
        /// <summary>
        /// Lower bound, inclusive, for a staff group number. CheckNumber rejects 0 or any negative
        /// number before touching the database.
        /// </summary>
        private const int minStaffGroupNumber = 1;

        /// <summary>
        /// Upper bound, inclusive, for a staff group number: 999999999 passes and 1000000000 is
        /// rejected by CheckNumber.
        /// </summary>
        private const int maxStaffGroupNumber = 999999999;

        /// <summary>
        /// Every read and write of groups, types, hierarchies and assignments in this class goes
        /// through this accessor.
        /// </summary>
        private readonly IStaffGroupDataAccessor staffGroupDataAccessor;

        /// <summary>
        /// Held as Lazy so the group absence core is only resolved the first time GroupAbsenceCore
        /// is read, not when this class is constructed.
        /// </summary>
        private readonly Lazy<IGroupAbsenceCore> lazyGroupAbsenceCore;

        /// <summary>
        /// Resolved on first use through StaffCoreBase. It is used to load staff and the ids of
        /// active staff.
        /// </summary>
        private readonly Lazy<IStaffCore> lazyStaffCore;

        /// <summary>
        /// Resolved on first use through ContractAnalysisCore. It is only needed to get each staff
        /// member's own calculation month.
        /// </summary>
        private readonly Lazy<IContractAnalysisCore> lazyContractAnalysisCore;

        /// <summary>
        /// Resolved on first use through TimeAccountCore. It supplies the open-time-account check
        /// that runs before every assignment write.
        /// </summary>
        private readonly Lazy<ITimeAccountManagementCore> lazyTimeAccountCore;

        /// <summary>
        /// Reading this property creates the underlying core on first access; later reads return
        /// the same instance.
        /// </summary>
        private IGroupAbsenceCore GroupAbsenceCore => lazyGroupAbsenceCore.Value;

        private IStaffCore StaffCoreBase => lazyStaffCore.Value;

        private IContractAnalysisCore ContractAnalysisCore => lazyContractAnalysisCore.Value;

        private ITimeAccountManagementCore TimeAccountCore => lazyTimeAccountCore.Value;

        /// <summary>
        /// Registered observers, shared between Subscribe, InformSubscribers and the Unsubscriber
        /// objects handed out, which receive this same list instance.
        /// </summary>
        private readonly IList<IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>> observers = new List<IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>>();

        public StaffGroupCore(IStaffGroupDataAccessor staffGroupDataAccessor,
            Lazy<IStaffCore> lazyStaffCore,
            Lazy<IGroupAbsenceCore> lazyGroupAbsenceCore,
            Lazy<IContractAnalysisCore> lazyContractAnalysisCore,
            Lazy<ITimeAccountManagementCore> lazyTimeAccountCore)
        {
            // The constructor only stores its arguments, so none of the lazy dependencies is
            // created here.
            this.staffGroupDataAccessor = staffGroupDataAccessor;
            this.lazyStaffCore = lazyStaffCore;
            this.lazyContractAnalysisCore = lazyContractAnalysisCore;
            this.lazyGroupAbsenceCore = lazyGroupAbsenceCore;
            this.lazyTimeAccountCore = lazyTimeAccountCore;
        }


        /// <summary>
        /// These three queries pass straight to the accessor; which groups each one includes is
        /// decided there.
        /// </summary>
        public IList<StaffGroupDto> GetAllStaffGroups() => staffGroupDataAccessor.GetAllStaffGroups();

        public IList<StaffGroupDto> GetStaffGroups() => staffGroupDataAccessor.GetStaffGroups();

        public IList<StaffGroupDto> GetInactiveStaffGroups() => staffGroupDataAccessor.GetInactiveStaffGroups();

        /// <summary>
        /// Validates and persists a new group. A null argument or a bad or duplicate number throws
        /// before anything is written.
        /// </summary>
        public StaffGroupDto CreateStaffGroup(StaffGroupDto staffGroup)
        {
            CheckUtils.EnsureNotNull(staffGroup);

            // Passes null as the id because the group does not exist yet; UpdateStaffGroup passes
            // the group's own id to the same check.
            CheckNumber(staffGroupId: null, staffGroup.Number);

            return staffGroupDataAccessor.CreateStaffGroup(staffGroup);
        }

        /// <summary>
        /// Loads the group, runs the deletion checks and only then deletes. The checks also rewrite
        /// hierarchy links that involve this group.
        /// </summary>
        public async Task<StaffGroupDto> DeleteStaffGroupAsync(long staffGroupId, CancellationToken cancellationToken = default)
        {
            // The loaded group is needed because the checks read its id and its higher-ranked
            // history.
            var staffGroup = GetStaffGroup(staffGroupId);

            // Throws if the group still has absences or implicitly assigned staff; otherwise
            // re-links the group's hierarchy records before the delete below.
            await CheckIsStaffGroupDeletableAsync(staffGroup, cancellationToken);

            return staffGroupDataAccessor.DeleteStaffGroup(staffGroupId);
        }

        public StaffGroupDto GetStaffGroup(long id) => staffGroupDataAccessor.GetStaffGroup(id);

        /// <summary>
        /// Same order as CreateStaffGroup: null check, number range and uniqueness check, then
        /// persist.
        /// </summary>
        public StaffGroupDto UpdateStaffGroup(StaffGroupDto staffGroup)
        {
            CheckUtils.EnsureNotNull(staffGroup);

            // Passing the group's own id lets the uniqueness check treat it differently from a
            // brand new group.
            CheckNumber(staffGroup.Id, staffGroup.Number);

            return staffGroupDataAccessor.UpdateStaffGroup(staffGroup);
        }

        /// <summary>
        /// Collects the active groups of every type in the hierarchy, in hierarchy order, so groups
        /// of the highest-ranked type come first.
        /// </summary>
        public IList<StaffGroupDto> GetStaffGroupsOfGroupTypeHierarchy(long groupTypeHierarchyId)
        {
            var groupTypeHierarchy = staffGroupDataAccessor.GetStaffGroupTypeHierarchy(groupTypeHierarchyId);

            var staffGroups = new List<StaffGroupDto>();

            // Walks the hierarchy's type ids from first, the highest rank, to last.
            foreach (var staffGroupTypeId in groupTypeHierarchy.StaffGroupTypeHierarchy)
            {
                // Inactive groups are filtered out here, because GetAllStaffGroupsOfGroupType
                // returns them too.
                var staffGroupsOfGroupType = GetAllStaffGroupsOfGroupType(staffGroupTypeId).Where(x => x.IsActive);
                staffGroups.AddRange(staffGroupsOfGroupType);
            }

            return staffGroups;
        }

        public IList<StaffGroupTypeDto> GetAllStaffGroupTypesOfGroupTypeHierarchy(long groupTypeHierarchyId)
        {
            return staffGroupDataAccessor.GetAllStaffGroupTypesOfGroupTypeHierarchy(groupTypeHierarchyId);
        }
        /// <summary>
        /// Returns the groups of every type ranked above the given group's type in its hierarchy.
        /// Inactive groups are included.
        /// </summary>
        public IList<StaffGroupDto> GetAllPossibleHigherRankedStaffGroups(long groupId)
        {
            var result = new List<StaffGroupDto>();

            var staffGroupDto = GetStaffGroup(groupId);
            // Null when the group's type belongs to no hierarchy, and then the result stays empty.
            var staffGroupTypeHierarchy = staffGroupDataAccessor.GetAssignedStaffGroupTypeHierarchy(staffGroupDto.StaffGroupTypeId);

            if (staffGroupTypeHierarchy != null)
            {
                // TakeWhile stops at the group's own type, leaving only the types before it. For
                // hierarchy [A, B, C] and a group of type C this yields A and B; for a group of
                // type A it yields nothing.
                var higherRankedStaffGroupTypeIds =
                    staffGroupTypeHierarchy.StaffGroupTypeHierarchy.TakeWhile(staffGroupTypeId => {
                        return !(staffGroupDto.StaffGroupTypeId == staffGroupTypeId);
                    }).ToList();

                foreach (var higherRankedStaffGroupTypeId in higherRankedStaffGroupTypeIds)
                {
                    result.AddRange(GetAllStaffGroupsOfGroupType(higherRankedStaffGroupTypeId));
                }
            }

            return result;
        }

        public IList<StaffGroupAssignmentDto> GetHigherRankedStaffGroupHistory(long staffGroupId) => staffGroupDataAccessor.GetHigherRankedStaffGroupHistory(staffGroupId);

        public void SetHigherRankedStaffGroupHistory(long groupId, IList<StaffGroupAssignmentDto> assignedHigherRankedGroups) => staffGroupDataAccessor.SetHigherRankedStaffGroupHistory(groupId, assignedHigherRankedGroups);

        public Task SetStaffGroupActivityAsync(long staffGroupId, bool isActive, CancellationToken cancellationToken = default) => staffGroupDataAccessor.SetStaffGroupActivityAsync(staffGroupId, isActive, cancellationToken);

        /// <summary>
        /// Projects every group, as returned by GetAllStaffGroups, into its minimal form and
        /// materialises the list.
        /// </summary>
        public IEnumerable<MinimumStaffGroupDto> GetMinimumStaffGroups() => GetAllStaffGroups().Select(staffGroup => staffGroup.ToMinimumStaffGroupDto()).ToList();

        /// <summary>
        /// Loads the full group list and only tests it for emptiness.
        /// </summary>
        public bool AreAnyStaffGroupsExisting() => this.staffGroupDataAccessor.GetStaffGroups().Any();

        public bool AreAnyStaffGroupTypesExisting() => this.staffGroupDataAccessor.GetStaffGroupTypes().Any();

        //----------------- methods to delete staff group -------------------------

        private async Task CheckIsStaffGroupDeletableAsync(StaffGroupDto staffGroup, CancellationToken cancellationToken = default)
        {
            // The absence and staff checks run before the hierarchy adjustment because only the
            // adjustment writes. A failing check throws before any link is changed.
            await CheckIsGroupAbsenceExistentAsync(staffGroup, cancellationToken);
            CheckIsImplicitAssignedStaffExisting(staffGroup);
            AdjustStaffGroupHierarchyOfStaffGroupToDelete(staffGroup);
        }

        //--------------------- method to delete staff group type ------------------------------

        public StaffGroupTypeDto DeleteStaffGroupType(long id)
        {
            // A non-null result means the type is still listed in a hierarchy.
            var hierarchy = GetAssignedStaffGroupTypeHierarchy(id);

            if (hierarchy != null)
            {
                throw new StaffGroupTypeCannotBeDeletedException(new StaffGroupTypeIsAssignedToHierarchyException(id, hierarchy.Id, hierarchy.Name));
            }

            return staffGroupDataAccessor.DeleteStaffGroupType(id);
        }

        public StaffGroupTypeDto GetStaffGroupType(long id) => staffGroupDataAccessor.GetStaffGroupType(id);

        public IList<StaffGroupTypeDto> GetStaffGroupTypes() => staffGroupDataAccessor.GetStaffGroupTypes();

        public IEnumerable<StaffGroupTypeDto> GetStaffGroupTypesWithoutHierarchy() => staffGroupDataAccessor.GetStaffGroupTypesWithoutHierarchy();

        public IEnumerable<StaffGroupTypeWithHierarchyDto> GetStaffGroupTypesWithHierarchy() => staffGroupDataAccessor.GetStaffGroupTypesWithHierarchy();

        public IList<StaffGroupDto> GetAllStaffGroupsOfGroupType(long groupTypeId) => staffGroupDataAccessor.GetAllStaffGroupsOfGroupType(groupTypeId);

        public StaffGroupTypeDto CreateStaffGroupType(StaffGroupTypeDto staffGroupType) => staffGroupDataAccessor.CreateStaffGroupType(staffGroupType);

        /// <summary>
        /// Creates a type and appends it to an existing hierarchy, with both writes inside one
        /// ReadCommitted transaction wrapper.
        /// </summary>
        public StaffGroupTypeDto CreateStaffGroupTypeAndAssignToHierarchy(StaffGroupTypeDto staffGroupType, long staffGroupTypeHierarchyId)
        {
            return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransaction(() =>
                {
                    var staffGroupTypeCreated = CreateStaffGroupType(staffGroupType);
                    // The hierarchy is read inside the same wrapper, after the type is created, so
                    // the update below starts from its current state.
                    var staffGroupTypeHierarchyDto = GetStaffGroupTypeHierarchy(staffGroupTypeHierarchyId);
                    // AddLast puts the new type at the lowest rank, because the first node of the
                    // list is the highest rank.
                    staffGroupTypeHierarchyDto.StaffGroupTypeHierarchy.AddLast(staffGroupTypeCreated.Id);
                    staffGroupDataAccessor.UpdateStaffGroupTypeHierarchy(staffGroupTypeHierarchyDto);
                    return staffGroupTypeCreated;
                });
        }

        public StaffGroupTypeDto UpdateStaffGroupType(StaffGroupTypeDto staffGroupType) => staffGroupDataAccessor.UpdateStaffGroupType(staffGroupType);

        //--------------------- method to create staff group type hierarchy --------------------

        public StaffGroupTypeHierarchyDto CreateStaffGroupTypeHierarchy(ModifyStaffGroupTypeHierarchyDto staffGroupTypeHierarchyToCreate)
        {
            CheckUtils.EnsureNotNull(staffGroupTypeHierarchyToCreate);

            if (!IsStaffGroupTypeHierarchyValid(staffGroupTypeHierarchyToCreate))
            {
                // This path throws without id or name, while the update path passes both.
                throw new StaffGroupTypeHierarchyNotValidException();
            }

            return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransaction(() =>
                {
                    // This call also creates any new types listed in the request, which is why it
                    // runs inside the transaction.
                    var staffGroupTypeHierarchy = GenerateStaffGroupTypeHierarchyByIds(staffGroupTypeHierarchyToCreate);
                    var staffGroupTypeHierarchyDto = new StaffGroupTypeHierarchyDto()
                    {
                        Name = staffGroupTypeHierarchyToCreate.Name,
                        Description = staffGroupTypeHierarchyToCreate.Description,
                        StaffGroupTypeHierarchy = new LinkedList<long>(staffGroupTypeHierarchy)
                    };

                    return staffGroupDataAccessor.CreateStaffGroupTypeHierarchy(staffGroupTypeHierarchyDto);
                });
        }

        public StaffGroupTypeHierarchyDto DeleteStaffGroupTypeHierarchy(long id) => staffGroupDataAccessor.DeleteStaffGroupTypeHierarchy(id);

        //--------------------- method to update staff group type hierarchy --------------------

        public StaffGroupTypeHierarchyDto UpdateStaffGroupTypeHierarchy(ModifyStaffGroupTypeHierarchyDto staffGroupTypeHierarchyToEdit)
        {
            CheckUtils.EnsureNotNull(staffGroupTypeHierarchyToEdit);

            if (!IsStaffGroupTypeHierarchyValid(staffGroupTypeHierarchyToEdit))
            {
                throw new StaffGroupTypeHierarchyNotValidException(staffGroupTypeHierarchyToEdit.Id, staffGroupTypeHierarchyToEdit.Name);
            }

            return GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
                .ExecuteWithTransaction(() =>
                {
                    var staffGroupTypeHierarchy = GenerateStaffGroupTypeHierarchyByIds(staffGroupTypeHierarchyToEdit);
                    var staffGroupTypeHierarchyDto = new StaffGroupTypeHierarchyDto()
                    {
                        Id = staffGroupTypeHierarchyToEdit.Id,
                        Name = staffGroupTypeHierarchyToEdit.Name,
                        Description = staffGroupTypeHierarchyToEdit.Description,
                        StaffGroupTypeHierarchy = new LinkedList<long>(staffGroupTypeHierarchy)
                    };

                    return staffGroupDataAccessor.UpdateStaffGroupTypeHierarchy(staffGroupTypeHierarchyDto);
                });
        }

        /// <summary>
        /// Turns the positioned entries of the request into an ordered list of type ids. At each
        /// position it takes the existing type there, or else creates a new type from the name
        /// given for that position. Example: existing {Id 7 at 0, Id 9 at 2} and new {Name X at 1}
        /// give [7, idOfX, 9].
        /// </summary>
        private IList<long> GenerateStaffGroupTypeHierarchyByIds(ModifyStaffGroupTypeHierarchyDto staffGroupTypeHierarchyToEdit)
        {
            var result = new List<long>();

            // Size is the entry count minus one, and the loop runs up to size inclusive, so it
            // visits exactly as many positions as there are entries, from 0 upward. With no
            // entries, size is -1 and the result is empty.
            var size = staffGroupTypeHierarchyToEdit.ExistingStaffGroupTypes.Count() + staffGroupTypeHierarchyToEdit.NewStaffGroupTypes.Count() - 1;
            for (var position = 0; position < size + 1; position += 1)
            {
                // SingleOrDefault throws when two existing entries share a position.
                // IsStaffGroupTypeHierarchyValid rejects that case before this runs.
                var existingStaffGroupType = staffGroupTypeHierarchyToEdit.ExistingStaffGroupTypes
                    .SingleOrDefault(x => x.Position == position);

                if (existingStaffGroupType != null)
                {
                    result.Add(existingStaffGroupType.Id);

                    continue;
                }

                var newStaffGroupType = staffGroupTypeHierarchyToEdit.NewStaffGroupTypes
                    .SingleOrDefault(x => x.Position == position);

                if (newStaffGroupType != null)
                {
                    // New types get only a name and an empty description.
                    var staffGroupTypeCreated = CreateStaffGroupType(new StaffGroupTypeDto { Name = newStaffGroupType.Name, Description = string.Empty });
                    result.Add(staffGroupTypeCreated.Id);

                    continue;
                }
                // Reached when neither list has an entry at this position, for example positions
                // 0, 1 and 3 for three entries.
                throw new StaffGroupTypeHierarchyNotValidException(staffGroupTypeHierarchyToEdit.Id, staffGroupTypeHierarchyToEdit.Name);
            }

            return result;
        }

        public StaffGroupTypeHierarchyDto GetStaffGroupTypeHierarchy(long id) => staffGroupDataAccessor.GetStaffGroupTypeHierarchy(id);

        public IList<StaffGroupTypeHierarchyDto> GetAllStaffGroupTypeHierachies() => staffGroupDataAccessor.GetAllStaffGroupTypeHierarchies();

        public StaffGroupTypeHierarchyDto GetAssignedStaffGroupTypeHierarchy(long staffGroupTypeId) => staffGroupDataAccessor.GetAssignedStaffGroupTypeHierarchy(staffGroupTypeId);

        /// <summary>
        /// True only when no staff group of the type exists.
        /// StaffGroupTypePositionCanBeChangedInHierarchy below uses the same query.
        /// </summary>
        public bool StaffGroupTypeCanBeRemovedFromHierarchy(long staffGroupTypeId) => !staffGroupDataAccessor.StaffGroupsOfTypeAreExistent(staffGroupTypeId);

        public bool StaffGroupTypePositionCanBeChangedInHierarchy(long staffGroupTypeId) => !staffGroupDataAccessor.StaffGroupsOfTypeAreExistent(staffGroupTypeId);


        /// <summary>
        /// Accepts the request only if every position from 0 to count-1 holds exactly one entry
        /// across both lists. Since there are exactly count entries, each entry then sits at its
        /// own position in that range.
        /// </summary>
        private bool IsStaffGroupTypeHierarchyValid(ModifyStaffGroupTypeHierarchyDto staffGroupTypeHierarchyToEdit)
        {
            var size = staffGroupTypeHierarchyToEdit.ExistingStaffGroupTypes.Count() + staffGroupTypeHierarchyToEdit.NewStaffGroupTypes.Count() - 1;
            // Example: entries at positions 0, 0 and 1 fail at position 0 (two entries), and
            // entries at 0, 1 and 3 fail at position 2 (none). An empty request passes.
            for (var position = 0; position < size + 1; position += 1)
            {
                var sizeExistingStaffGroupTypeAtPosition = staffGroupTypeHierarchyToEdit.ExistingStaffGroupTypes
                    .Count(x => x.Position == position);

                var sizeNewStaffGroupTypeAtPosition = staffGroupTypeHierarchyToEdit.NewStaffGroupTypes
                    .Count(x => x.Position == position);

                // Exactly one existing entry and no new one, or exactly one new entry and no
                // existing one, is the only accepted combination.
                if (!((sizeExistingStaffGroupTypeAtPosition == 1 && sizeNewStaffGroupTypeAtPosition == 0)
                   || (sizeNewStaffGroupTypeAtPosition == 1 && sizeExistingStaffGroupTypeAtPosition == 0)))
                {
                    return false;
                }
            }

            return true;
        }

        // --- methods to assign staff group to a staff ---

        public async Task<StaffGroupStaffAssignmentDto> AssignStaffGroupToStaffAsync(long staffId, long staffGroupId, IDateFrame interval, CancellationToken cancellationToken = default)
        {
            // Throws unless the time account allows changes on the first date of the new
            // assignment, so nothing below runs on failure.
            await TimeAccountCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(staffId, interval.FirstDate, cancellationToken);

            StaffGroupDto staffGroup = GetStaffGroup(staffGroupId);
            StaffGroupTypeHierarchyDto staffGroupTypeHierarchy = GetAssignedStaffGroupTypeHierarchy(staffGroup.StaffGroupTypeId);

            if (staffGroupTypeHierarchy != null)
            {
                // when there exists already an assignment for this staff and staffGroupTypeHierarchy with the same firstdate
                // it must be deleted, because the staff can only have one assignment per staffGroupTypeHierarchy
                var existingAssignmentForSameFirstDate = GetAllExplicitStaffGroupAssignmentsOfStaffInHierarchy(staffId, staffGroupTypeHierarchy?.Id ?? default)
                    .SingleOrDefault(assignment => assignment.DateFrame.FirstDate == interval.FirstDate);

                if (existingAssignmentForSameFirstDate != null)
                {
                    // Going through DeleteStaffGroupAssignmentAsync repeats the time account check
                    // for the old assignment and sends it as a Deleted event to observers.
                    await DeleteStaffGroupAssignmentAsync(existingAssignmentForSameFirstDate.Id, cancellationToken);
                }
            }

            // add assignment

            var staffGroupStaffAssignment = staffGroupDataAccessor.AssignStaffGroupToStaff(staffId, staffGroupId, interval);
            // Observers receive the Added event only after the accessor has stored the assignment.
            InformSubscribers(ChangedEventType.Added, staffGroupStaffAssignment);

            return staffGroupStaffAssignment;
        }

        public async Task<StaffGroupStaffAssignmentDto> AssignStaffGroupToStaffAsync(long staffId, long staffGroupId, Date from, CancellationToken cancellationToken = default)
        {
            // Builds the frame from the start date alone and delegates to the interval overload.
            DateFrame interval = new DateFrame(from);
            return await AssignStaffGroupToStaffAsync(staffId, staffGroupId, interval, cancellationToken);
        }

        public async Task<StaffGroupStaffAssignmentDto> AssignStaffGroupToStaffFromNowOnAsync(long staffId, long staffGroupId, CancellationToken cancellationToken = default)
        {
            // Uses today's local date, taken from DateTime.Now, as the start.
            var staffGroupStaffAssignment = await AssignStaffGroupToStaffAsync(staffId, staffGroupId, new Date(DateTime.Now), cancellationToken);
            return staffGroupStaffAssignment;
        }

        /// <summary>
        /// Checks the time account for both the new first date and the stored assignment's first
        /// date, so moving an assignment needs an open account at both ends. It then stores the
        /// update and sends an Edited event.
        /// </summary>
        public async Task<StaffGroupStaffAssignmentDto> UpdateStaffGroupAssignmentAsync(StaffGroupStaffAssignmentDto assignment, CancellationToken cancellationToken = default)
        {
            await TimeAccountCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(assignment.Staff.Id, assignment.DateFrame.FirstDate, cancellationToken);

            StaffGroupStaffAssignmentDto staffGroupStaffAssignmentDto = GetStaffGroupAssignment(assignment.Id);
            await TimeAccountCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(staffGroupStaffAssignmentDto.Staff.Id, staffGroupStaffAssignmentDto.DateFrame.FirstDate, cancellationToken);

            // When a group is set, the assignment's type is reloaded from that group's type, so a
            // changed group cannot leave a stale type on the record.
            if (assignment.StaffGroup != null)
            {
                assignment.StaffGroupType = GetStaffGroupType(assignment.StaffGroup.StaffGroupTypeId);
            }

            var assignmentUpdated = staffGroupDataAccessor.UpdateStaffGroupStaffAssignment(assignment);
            InformSubscribers(ChangedEventType.Edited, assignmentUpdated);

            return assignmentUpdated;
        }

        /// <summary>
        /// Removes the staff member from a whole hierarchy by acting on its highest-ranked type,
        /// the first node. An empty hierarchy does nothing.
        /// </summary>
        public async Task RemoveStaffFromStaffGroupTypeHierarchyAsync(long staffId, long groupTypeHierarchyId, Date from, CancellationToken cancellationToken = default)
        {
            var staffGroupTypeHierarchy = staffGroupDataAccessor.GetStaffGroupTypeHierarchy(groupTypeHierarchyId);

            if (staffGroupTypeHierarchy.StaffGroupTypeHierarchy.Any())
            {
                var typeIdOfHighestRankedStaffGroupType = staffGroupTypeHierarchy.StaffGroupTypeHierarchy.First.Value;

                await RemoveStaffFromStaffGroupTypeAsync(staffId, typeIdOfHighestRankedStaffGroupType, from, cancellationToken);
            }
        }

        /// <summary>
        /// Checks the time account on the removal date, removes through the accessor and sends a
        /// Deleted event. No event is sent when the accessor returns null.
        /// </summary>
        public async Task RemoveStaffFromStaffGroupTypeAsync(long staffId, long staffGroupType, Date from, CancellationToken cancellationToken = default)
        {
            await TimeAccountCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(staffId, from, cancellationToken);

            var explicitAssignmentOfTypeHierarchyDeleted = staffGroupDataAccessor.RemoveStaffFromStaffGroupType(staffId, staffGroupType, from);
            InformSubscribers(ChangedEventType.Deleted, explicitAssignmentOfTypeHierarchyDeleted);
        }

        /// <summary>
        /// Loads the assignment first, because the time account check needs its staff id and first
        /// date.
        /// </summary>
        public async Task<StaffGroupStaffAssignmentDto> DeleteStaffGroupAssignmentAsync(long id, CancellationToken cancellationToken = default)
        {
            StaffGroupStaffAssignmentDto staffGroupStaffAssignmentDto = GetStaffGroupAssignment(id);
            await TimeAccountCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(staffGroupStaffAssignmentDto.Staff.Id, staffGroupStaffAssignmentDto.DateFrame.FirstDate, cancellationToken);

            var explicitAssignmentOfTypeHierarchyDeleted = staffGroupDataAccessor.DeleteStaffGroupStaffAssignment(id);
            // The Deleted event carries the DTO returned by the delete, and is skipped if that is
            // null.
            InformSubscribers(ChangedEventType.Deleted, explicitAssignmentOfTypeHierarchyDeleted);

            return explicitAssignmentOfTypeHierarchyDeleted;
        }

        public StaffGroupStaffAssignmentDto GetStaffGroupAssignment(long staffGroupAssignmentId) => staffGroupDataAccessor.GetStaffGroupAssignment(staffGroupAssignmentId);

        public IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignments() => staffGroupDataAccessor.GetAllStaffGroupAssignments();

        public IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignmentsOfStaff(long staffId) => staffGroupDataAccessor.GetAllStaffGroupAssignmentsOfStaff(staffId);

        public IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignmentsOfStaffInHierarchy(long staffId, long groupTypeHierarchyId) => staffGroupDataAccessor.GetAllStaffGroupAssignmentsOfStaffAndTypeHierarchy(staffId, groupTypeHierarchyId);

        public IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignmentsOfStaffInGroupType(long staffId, long groupType) => staffGroupDataAccessor.GetAllStaffGroupAssignmentsForGroupType(groupType, staffId);

        /// <summary>
        /// Today's local date is the reference date for "current".
        /// </summary>
        public IList<StaffGroupStaffAssignmentDto> GetAllCurrentExplicitStaffGroupAssignmentsOfStaff(long staffId) => GetAllExplicitStaffGroupAssignmentsOfStaff(staffId, new Date(DateTime.Now));

        /// <summary>
        /// Returns, for a single date, at most one covering assignment per hierarchy and one per
        /// type outside any hierarchy. The latest-starting covering assignment wins. Example: in
        /// hierarchy H, G1 from Jan 1 and G2 from Mar 1 both cover Apr 1, so only G2 is returned.
        /// </summary>
        public IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignmentsOfStaff(long staffId, Date date)
        {
            var result = new List<StaffGroupStaffAssignmentDto>();
            // The bound is the day after the date. The HasInside filter below then drops anything
            // that does not cover the date. Sorting newest first makes the first match per
            // hierarchy or type the one kept.
            var relevantAssignments = staffGroupDataAccessor.GetAllStaffGroupAssignmentsOfStaffStartingBefore(staffId, date.AddDays(1)).OrderByDescending(x => x.DateFrame.FirstDate).ToList();

            // Working copies: removing a hierarchy or type id from them marks it as already
            // answered for this date.
            var allGroupTypeHierarchies = GetAllStaffGroupTypeHierachies();
            var staffGroupTypeIds = GetStaffGroupTypes().Select(t => t.Id).ToList();

            foreach (var relevantAssignment in relevantAssignments.Where(timePeriod => timePeriod.DateFrame.HasInside(date)))
            {
                var assignedHierarchy = GetAssignedStaffGroupTypeHierarchy(relevantAssignment.StaffGroupType.Id);
                if (assignedHierarchy != null)
                {
                    // Null when a later-starting assignment has already claimed this hierarchy, so
                    // older ones are skipped.
                    var hierarchyWithAssignment = allGroupTypeHierarchies.SingleOrDefault(h => h.Id == assignedHierarchy.Id);
                    if (hierarchyWithAssignment != null)
                    {
                        result.Add(relevantAssignment);
                        allGroupTypeHierarchies.Remove(hierarchyWithAssignment);
                        // The type id is removed as well, so a later assignment of the same type
                        // cannot be added through the non-hierarchy branch.
                        staffGroupTypeIds.Remove(relevantAssignment.StaffGroupType.Id);
                    }
                }
                else if (staffGroupTypeIds.Contains(relevantAssignment.StaffGroupType.Id))
                {
                    result.Add(relevantAssignment);
                    staffGroupTypeIds.Remove(relevantAssignment.StaffGroupType.Id);
                }
            }

            return result;
        }

        /// <summary>
        /// Interval version: it can return several assignments per hierarchy or type when they
        /// start inside the interval. Open-ended older assignments are first cut at the start of
        /// the next newer one of the same type.
        /// </summary>
        public IList<StaffGroupStaffAssignmentDto> GetAllExplicitStaffGroupAssignmentsOfStaff(long staffId, IDateFrame interval)
        {
            var result = new List<StaffGroupStaffAssignmentDto>();
            // Fetches every assignment starting before the interval's last date; assignments that
            // start after the interval are never considered.
            var relevantAssignments = staffGroupDataAccessor.GetAllStaffGroupAssignmentsOfStaffStartingBefore(staffId, interval.LastDate);

            relevantAssignments = relevantAssignments.OrderByDescending(x => x.DateFrame.FirstDate).ToList();
            // Within each type, newest first, each older assignment gets its last date set to
            // ReduceDay of the next newer one's first date. Example: type T from Jan 1 and Mar 1
            // sorted [Mar 1, Jan 1]; the Jan 1 assignment ends at ReduceDay(Mar 1). The DTOs from
            // the accessor are modified in place.
            foreach (var staffGroupType in relevantAssignments.GroupBy(x => x.StaffGroupType.Id))
            {
                var assignmentsOfStaffGroupType = staffGroupType.ToList();
                for (int i = 1; i < assignmentsOfStaffGroupType.Count; i++)
                {
                    assignmentsOfStaffGroupType[i].DateFrame = new DateFrame(
                        assignmentsOfStaffGroupType[i].DateFrame.FirstDate,
                        ItensoDateUtils.ReduceDay(assignmentsOfStaffGroupType[i - 1].DateFrame.FirstDate));
                }
            }
            // Re-sorted newest first so the claiming loop below sees later starts before earlier
            // ones.
            relevantAssignments = relevantAssignments.OrderByDescending(x => x.DateFrame.FirstDate).ToList();

            var allGroupTypeHierarchies = GetAllStaffGroupTypeHierachies();
            var staffGroupTypeIds = GetStaffGroupTypes().Select(t => t.Id).ToList();

            // Example: interval Apr 1 to Apr 30 with G2 from Apr 15 and G1 from Mar 1 cut before
            // Apr 15. G2 is added but claims nothing, because it starts inside the interval. G1 is
            // added and claims the hierarchy, so still older assignments are dropped.
            foreach (var relevantAssignment in relevantAssignments.Where(timePeriod => timePeriod.DateFrame.IntersectsWith(interval)))
            {
                var assignedHierarchy = GetAssignedStaffGroupTypeHierarchy(relevantAssignment.StaffGroupType.Id);
                if (assignedHierarchy != null)
                {
                    var hierarchyWithAssignment = allGroupTypeHierarchies.SingleOrDefault(h => h.Id == assignedHierarchy.Id);
                    if (hierarchyWithAssignment != null)
                    {
                        result.Add(relevantAssignment);
                        // Only an assignment already in force at the interval's first date closes
                        // its hierarchy; those starting later keep older ones visible.
                        if (relevantAssignment.DateFrame.FirstDate <= interval.FirstDate)
                        {
                            allGroupTypeHierarchies.Remove(hierarchyWithAssignment);
                            staffGroupTypeIds.Remove(relevantAssignment.StaffGroupType.Id);
                        }
                    }
                }
                else if (staffGroupTypeIds.Contains(relevantAssignment.StaffGroupType.Id))
                {
                    result.Add(relevantAssignment);
                    if (relevantAssignment.DateFrame.FirstDate <= interval.FirstDate)
                    {
                        staffGroupTypeIds.Remove(relevantAssignment.StaffGroupType.Id);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes every explicit assignment of the staff member starting on or after the date,
        /// first from the staff's full list and then per type outside any hierarchy. Each delete
        /// runs the time account check and sends a Deleted event; an exception there stops the
        /// remaining deletes.
        /// </summary>
        public async Task DeleteStaffGroupAssignmentsFromAssignmentDateOnAsync(long staffId, Date date, CancellationToken cancellationToken = default)
        {
            var allExplicitAssignmentsOfStaff = GetAllExplicitStaffGroupAssignmentsOfStaff(staffId);

            foreach (var assignment in allExplicitAssignmentsOfStaff)
            {
                if (assignment.DateFrame.FirstDate >= date)
                {
                    await DeleteStaffGroupAssignmentAsync(assignment.Id, cancellationToken);
                }
            }

            // The second pass reads each non-hierarchy type's assignments through the per-type
            // query, fetched after the first pass has run.
            var staffGroupTypes = GetStaffGroupTypesWithoutHierarchy();
            foreach (var staffGroupType in staffGroupTypes)
            {
                var allExplicitAssignmentsOfStaffGroupType = GetAllExplicitStaffGroupAssignmentsOfStaffInGroupType(staffId, staffGroupType.Id);

                foreach (var assignment in allExplicitAssignmentsOfStaffGroupType)
                {
                    if (assignment.DateFrame.FirstDate >= date)
                    {
                        await DeleteStaffGroupAssignmentAsync(assignment.Id, cancellationToken);
                    }
                }
            }
        }

        /// <summary>
        /// Expands the explicit assignments valid on the date into implicit ones. With no explicit
        /// assignments it returns an empty list without loading the staff member and without the
        /// per-type placeholders that CalculateImplicitStaffGroupAssignments adds.
        /// </summary>
        public async Task<IList<StaffGroupStaffAssignmentDto>> GetAllImplicitStaffGroupAssignmentsOfStaffAsync(long staffId, Date date, CancellationToken cancellationToken = default)
        {
            IList<StaffGroupStaffAssignmentDto> assignments = GetAllExplicitStaffGroupAssignmentsOfStaff(staffId, date);

            if (assignments.Empty())
            {
                return new List<StaffGroupStaffAssignmentDto>();
            }

            // The staff record is required because each synthesized assignment is built around it;
            // a missing staff member throws StaffNotFoundException.
            var staff = await StaffCoreBase.GetStaffAsync(staffId, cancellationToken);

            if (staff == null)
            {
                throw new StaffNotFoundException(staffId);
            }

            return CalculateImplicitStaffGroupAssignments(assignments, staff, date);
        }

        /// <summary>
        /// Builds a per-day map of implicitly assigned groups over the working days. Each explicit
        /// assignment from the interval overload is expanded upward through higher-ranked groups
        /// and merged into one AssignedGroupsPerStaff.
        /// </summary>
        public async Task<AssignedGroupsPerStaff> GetAllImplicitlyAssignedStaffGroupOfStaffPerDayAsync(long staffId, IDateFrame workingDays, CancellationToken cancellationToken = default)
        {
            // The staff record is loaded only to throw StaffNotFoundException when the id is
            // unknown.
            var staff = await StaffCoreBase.GetStaffAsync(staffId, cancellationToken);

            if (staff == null)
            {
                throw new StaffNotFoundException(staffId);
            }

            var assignedStaffGroupsPerStaff = new AssignedGroupsPerStaff { StaffId = staffId };

            foreach (var assignedStaffGroup in GetAllExplicitStaffGroupAssignmentsOfStaff(staffId, workingDays))
            {
                assignedStaffGroupsPerStaff.AddAssignedGroupsPerStaff(CalculateImplicitAssignedStaffGroups(assignedStaffGroup, workingDays));
            }

            return assignedStaffGroupsPerStaff;
        }

        /// <summary>
        /// Maps each day in the interval to the distinct ids of staff assigned to the group or to
        /// one of its lower-ranked groups that day. Days with nobody are absent from the
        /// dictionary. Example: staff 5 from Jan 1 to Jan 2 and staff 8 on Jan 2 give {Jan 1: [5],
        /// Jan 2: [5, 8]}.
        /// </summary>
        public IDictionary<Date, IList<long>> GetAssignedStaffOfStaffGroupInDateRange(long staffGroupId, IDateFrame interval)
        {
            IDictionary<Date, IList<long>> result = new Dictionary<Date, IList<long>>();

            var staffGroupAssignmentsInRange = GetAllStaffAssignmentsOfStaffGroupForWorkingDays(staffGroupId, interval);

            foreach (StaffAssignmentDto assignment in staffGroupAssignmentsInRange)
            {
                // Enumerating the DateFrame yields one Date per day of the assignment.
                foreach (Date day in assignment.DateFrame)
                {
                    if (!result.ContainsKey(day))
                    {
                        result.Add(day, new List<long>());
                    }

                    var idsOfStaffForDay = result[day];

                    // Prevents a staff id from being listed twice when overlapping assignments
                    // cover the same day.
                    if (!idsOfStaffForDay.Contains(assignment.StaffDto.Id))
                    {
                        idsOfStaffForDay.Add(assignment.StaffDto.Id);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the dated variant, this one loads and checks the staff member before reading
        /// assignments. An unknown id therefore throws even when no assignments exist.
        /// </summary>
        public async Task<IList<StaffGroupStaffAssignmentDto>> GetAllCurrentImplicitStaffGroupAssignmentsOfStaffAsync(long staffId, CancellationToken cancellationToken = default)
        {
            var staff = await StaffCoreBase.GetStaffAsync(staffId, cancellationToken);

            if (staff == null)
            {
                throw new StaffNotFoundException(staffId);
            }

            IList<StaffGroupStaffAssignmentDto> assignments = GetAllCurrentExplicitStaffGroupAssignmentsOfStaff(staffId);

            // Today's local date decides which higher-ranked groups apply.
            return CalculateImplicitStaffGroupAssignments(assignments, staff, new Date(DateTime.Now));
        }

        /// <summary>
        /// Concatenates the current implicit assignments of every active staff member, awaiting one
        /// staff member at a time.
        /// </summary>
        public async Task<IList<StaffGroupStaffAssignmentDto>> GetAllCurrentImplicitStaffGroupAssignmentsAsync(CancellationToken cancellationToken = default)
        {
            var result = new List<StaffGroupStaffAssignmentDto>();

            IEnumerable<StaffDto> staff = await StaffCoreBase.GetStaffAsync(staffActivity: true, cancellationToken);

            foreach (StaffDto staffMember in staff)
            {
                result.AddRange(await GetAllCurrentImplicitStaffGroupAssignmentsOfStaffAsync(staffMember.Id, cancellationToken));
            }

            return result;
        }

        /// <summary>
        /// Returns the group, then the groups ranked below it at that time, then its chain of
        /// higher-ranked groups at that time, in that order.
        /// </summary>
        public IList<StaffGroupDto> GetAllImplicitStaffGroups(long staffGroupId, DateTime dateTime)
        {
            var staffGroup = GetStaffGroup(staffGroupId);

            var result = new List<StaffGroupDto> { staffGroup };
            result.AddRange(GetAllImplicitLowerRankedStaffGroups(staffGroup, dateTime));
            result.AddRange(GetAllImplicitHigherRankedStaffGroups(staffGroup, dateTime));

            return result;
        }

        /// <summary>
        /// Same as GetAllImplicitStaffGroups without the higher-ranked chain.
        /// </summary>
        public IList<StaffGroupDto> GetAllImplicitStaffGroupsDownwards(long staffGroupId, DateTime dateTime)
        {
            var staffGroup = GetStaffGroup(staffGroupId);

            var result = new List<StaffGroupDto> { staffGroup };
            result.AddRange(GetAllImplicitLowerRankedStaffGroups(staffGroup, dateTime));

            return result;
        }

        public Task<IList<StaffDto>> GetAssignedStaffOfStaffGroupAsync(long staffGroupId, Date date, bool? staffActivity = true, CancellationToken cancellationToken = default)
        {
            return staffGroupDataAccessor.GetAssignedStaffOfStaffGroupAsync(staffGroupId, date, staffActivity, cancellationToken);
        }

        /// <summary>
        /// Queries each group in turn and removes duplicates by staff Id, so staff in several of
        /// the groups appear once.
        /// </summary>
        public async Task<IEnumerable<StaffDto>> GetAssignedStaffOfStaffGroupsAsync(IEnumerable<long> staffGroupIds, Date date, bool? staffActivity = true, CancellationToken cancellationToken = default)
        {
            IList<StaffDto> allAssignedStaff = new List<StaffDto>();

            foreach (var staffGroupId in staffGroupIds)
            {
                var assignedStaff = await GetAssignedStaffOfStaffGroupAsync(staffGroupId, date, staffActivity, cancellationToken);
                allAssignedStaff.AddRange(assignedStaff);
            }

            return allAssignedStaff.Distinct(staffDto => staffDto.Id).ToList();
        }

        public Task<IList<long>> GetIdsOfAssignedStaffOfStaffGroupAsync(long staffGroupId, Date date, bool? staffActivity = true, CancellationToken cancellationToken = default)
        {
            return staffGroupDataAccessor.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, date, staffActivity, cancellationToken);
        }

        /// <summary>
        /// Same as GetAssignedStaffOfStaffGroupsAsync but for ids only, deduplicated by value.
        /// </summary>
        public async Task<IEnumerable<long>> GetIdsOfAssignedStaffOfStaffGroupsAsync(IEnumerable<long> staffGroupIds, Date date, bool? staffActivity = true, CancellationToken cancellationToken = default)
        {
            IList<long> allAssignedStaff = new List<long>();

            foreach (var staffGroupId in staffGroupIds)
            {
                var assignedStaff = await GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, date, staffActivity, cancellationToken);
                allAssignedStaff.AddRange(assignedStaff);
            }

            return allAssignedStaff.Distinct().ToList();
        }

        /// <summary>
        /// Clips the group's staff assignments to each active staff member's own calculation month.
        /// It first fetches assignments over the month's maximal date range, then asks
        /// ContractAnalysisCore for each staff member's month definition.
        /// </summary>
        public async Task<IList<StaffAssignmentDto>> GetAllStaffAssignmentsOfStaffGroupWithinCalculationMonthAsync(long staffGroupId, CalculationMonthDto calculationMonth, CancellationToken cancellationToken = default)
        {
            IList<StaffAssignmentDto> staffGroupAssignments = new List<StaffAssignmentDto>();

            // The maximal range is used for the query so that every staff-specific month
            // definition falls inside the fetched data.
            IDateFrame maximalDateRangeOfYear = calculationMonth.GetMaximalDateRange();

            IList<StaffAssignmentDto> relevantAssignments = GetAllStaffAssignmentsOfStaffGroupForWorkingDays(staffGroupId, maximalDateRangeOfYear);

            IList<long> allStaffIds = await StaffCoreBase.GetIdsOfStaffAsync(staffActivity: true, cancellationToken);

            // Iterates only active staff, so assignments of inactive staff never reach the result.
            // Each active staff member costs one month-definition call even without assignments.
            foreach (var staffId in allStaffIds)
            {
                var staffCalculationMonth = await ContractAnalysisCore.GetMonthDefinitionAsync(calculationMonth, staffId, cancellationToken);
                var staffCalculationMonthRange = staffCalculationMonth.ToDateFrame();

                var relevantAssignmentsForStaffGroup = relevantAssignments
                    .Where(x => x.StaffDto.Id == staffId);

                foreach (var assignmentForStaff in relevantAssignmentsForStaffGroup)
                {
                    var intersection = staffCalculationMonthRange
                        .GetIntersection(assignmentForStaff.DateFrame);

                    // A null intersection means the assignment lies outside that staff member's
                    // month, and it is dropped.
                    if (intersection != null)
                    {
                        staffGroupAssignments.Add(new StaffAssignmentDto(intersection) { StaffDto = assignmentForStaff.StaffDto });
                    }
                }
            }

            return staffGroupAssignments;
        }

        private IList<StaffGroupDto> GetAllImplicitLowerRankedStaffGroups(StaffGroupDto staffGroup, DateTime dateTime) => staffGroupDataAccessor.GetAllLowerRankedStaffGroups(staffGroup.Id, new Date(dateTime));

        /// <summary>
        /// Follows the higher-ranked history upward at the given time, adding each parent and then
        /// recursing from it until a group has no higher-ranked group on that date. The nearest
        /// parent comes first.
        /// </summary>
        private IList<StaffGroupDto> GetAllImplicitHigherRankedStaffGroups(StaffGroupDto staffGroup, DateTime dateTime)
        {
            var staffGroups = new List<StaffGroupDto>();

            var highestRankedStaffGroupForDate = staffGroup.HigherRankedStaffGroupHistory.GetHigherRankedStaffGroup(new Date(dateTime));

            if (highestRankedStaffGroupForDate != null)
            {
                var higherRankedStaffGroup = staffGroupDataAccessor.GetStaffGroup(highestRankedStaffGroupForDate.Value);
                staffGroups.Add(higherRankedStaffGroup);
                staffGroups.AddRange(GetAllImplicitHigherRankedStaffGroups(higherRankedStaffGroup, dateTime));
            }

            return staffGroups;
        }

        /// <summary>
        /// Throws if any staff is assigned to the group or, through
        /// CalculateAllStaffGroupsIndicatingImplicitStaffGroupAssignment, to a group below it, over
        /// a frame built from the largest representable date.
        /// </summary>
        private void CheckIsImplicitAssignedStaffExisting(StaffGroupDto staffGroup)
        {
            var staffAssignments = GetAllStaffAssignmentsOfStaffGroupForWorkingDays(staffGroup.Id,
                new DateFrame(new Date(DateTime.MaxValue)));

            if (staffAssignments.Any())
            {
                throw new StaffGroupStaffAreAssignedToStaffGroupException();
            }
        }

        /// <summary>
        /// Maps each implicit assignment on the date to a minimal DTO. Type-only entries, which
        /// carry no group, get group id 0 and an empty name, while TypeId is always filled.
        /// </summary>
        public async Task<IList<MinimumStaffGroupDto>> GetAllAssignedStaffGroupsOfStaffWithMinimumDetailsAsync(long staffId, Date date, CancellationToken cancellationToken = default)
        {
            var result = new List<MinimumStaffGroupDto>();

            var implicitStaffGroupAssignments = await GetAllImplicitStaffGroupAssignmentsOfStaffAsync(staffId, date, cancellationToken);

            foreach (StaffGroupStaffAssignmentDto staffGroupAssignment in implicitStaffGroupAssignments)
            {
                long staffGroupId = 0;
                string staffGroupName = string.Empty;

                if (staffGroupAssignment.StaffGroup != null)
                {
                    staffGroupId = staffGroupAssignment.StaffGroup.Id;
                    staffGroupName = staffGroupAssignment.StaffGroup.Name;
                }

                result.Add(new MinimumStaffGroupDto
                {
                    StaffGroupId = staffGroupId,
                    Name = staffGroupName,
                    TypeId = staffGroupAssignment.StaffGroupType.Id
                });
            }

            return result;
        }

        /// <summary>
        /// Returns the staff assigned to the group, directly or through lower-ranked groups, over
        /// the range. Each staff member's overlapping pieces are merged into combined frames.
        /// </summary>
        public IList<StaffAssignmentDto> GetAllStaffAssignmentsOfStaffGroupForWorkingDays(long staffGroupId, IDateFrame rangeOfWorkingDays)
        {
            var staffAssignmentsForRange = new List<StaffAssignmentDto>();
            var allRelevantGroupAssignmentsWithStaffAssignments = new List<StaffAssignmentDto>();

            // get relevant staff group assignments
            var relevantStaffGroupAssignments = CalculateAllStaffGroupsIndicatingImplicitStaffGroupAssignment(staffGroupId, rangeOfWorkingDays);

            // get all assignments for relevant staff groups
            foreach (var relevantStaffGroupAssignment in relevantStaffGroupAssignments)
            {
                allRelevantGroupAssignmentsWithStaffAssignments.AddRange(

                    staffGroupDataAccessor
                        .GetAllStaffAssignmentsOfStaffGroupInInterval(
                            relevantStaffGroupAssignment.StaffGroupId.Value,
                            relevantStaffGroupAssignment.DateFrame
                            .GetIntersection(rangeOfWorkingDays).ToTimeFrame())
                        );
            }

            // intersect interval of group assignment with assignment of group and add it to result set
            foreach (var groupGrouping in allRelevantGroupAssignmentsWithStaffAssignments.GroupBy(a => a.StaffDto.Id))
            {
                // A staff member with a single piece is taken as it is; several pieces are merged
                // below.
                if (groupGrouping.Count() == 1)
                {
                    staffAssignmentsForRange.Add(groupGrouping.First());
                }
                else
                {
                    var assignmentsStaffGroup = groupGrouping
                        .Select(x => x.DateFrame.ToTimeFrame());

                    // TimeFrameCombiner merges the staff member's frames where they overlap.
                    // Example: Jan 1 to Jan 10 in the group and Jan 5 to Jan 20 in a child group
                    // give one assignment from Jan 1 to Jan 20.
                    foreach (var combinedAssignment in ((ITimeFrameCombiner)new TimeFrameCombiner()).Combine(assignmentsStaffGroup))
                    {
                        var assignment = new StaffAssignmentDto(
                            new DateFrame(
                                combinedAssignment.Start.ToItensoDate(),
                                combinedAssignment.End.ToItensoDate()))
                        {
                            // All pieces in this grouping share the staff id, so the first piece's
                            // StaffDto stands for the staff member.
                            StaffDto = groupGrouping.First().StaffDto
                        };

                        staffAssignmentsForRange.Add(assignment);
                    }
                }
            }

            return staffAssignmentsForRange;
        }

        /// <summary>
        /// Expands explicit assignments into the full picture for one date: each explicit
        /// assignment, its chain of higher-ranked groups, and type-only entries for hierarchy types
        /// below its type. Example: hierarchy [A, B, C] with an explicit G2 of type B whose parent
        /// is G1 of type A gives G2, G1 and a groupless C entry.
        /// </summary>
        private IList<StaffGroupStaffAssignmentDto> CalculateImplicitStaffGroupAssignments(
            IList<StaffGroupStaffAssignmentDto> explicitAssignments,
            StaffDto staff,
            Date date)
        {
            var implicitlyAssignedStaffGroupAssignments = new List<StaffGroupStaffAssignmentDto>();

            if (explicitAssignments == null || explicitAssignments.Count == 0)
            {
                return implicitlyAssignedStaffGroupAssignments;
            }

            foreach (var explicitAssignment in explicitAssignments)
            {
                // The explicit assignment itself always comes first in its own block of results.
                implicitlyAssignedStaffGroupAssignments.Add(explicitAssignment);

                // The null-conditional operator tolerates an assignment without a group, and then
                // no upward walk happens.
                var staffGroupId = explicitAssignment.StaffGroup?.HigherRankedStaffGroupHistory.GetHigherRankedStaffGroup(date);

                while (staffGroupId != null)
                {
                    var staffGroup = GetStaffGroup(staffGroupId.Value);
                    var staffGroupType = GetStaffGroupType(staffGroup.StaffGroupTypeId);

                    // Synthesized higher-ranked entries reuse the explicit assignment's DateFrame,
                    // not the parent link's own dates.
                    implicitlyAssignedStaffGroupAssignments.Add(new StaffGroupStaffAssignmentDto(staff, staffGroup, staffGroupType, explicitAssignment.DateFrame));

                    staffGroupId = staffGroup.HigherRankedStaffGroupHistory.GetHigherRankedStaffGroup(date);
                }

                var hierarchyOfGroupType = GetAssignedStaffGroupTypeHierarchy(explicitAssignment.StaffGroupType.Id);

                if (hierarchyOfGroupType != null)
                {
                    // Walks from the lowest-ranked type back towards the explicit type and stops
                    // before reaching it, adding a groupless entry for each type below.
                    for (var staffGroupTypeHierarchyNode = hierarchyOfGroupType.StaffGroupTypeHierarchy.Last; staffGroupTypeHierarchyNode.Value != explicitAssignment.StaffGroupType.Id; staffGroupTypeHierarchyNode = staffGroupTypeHierarchyNode.Previous)
                    {
                        var staffGroupType = GetStaffGroupType(staffGroupTypeHierarchyNode.Value);

                        implicitlyAssignedStaffGroupAssignments.Add(new StaffGroupStaffAssignmentDto(staff, null, staffGroupType, explicitAssignment.DateFrame));
                    }
                }
            }

            // Every type still without an entry receives a groupless placeholder, so each type of
            // the system appears at least once in the result.
            foreach (var staffGroupType in GetStaffGroupTypes())
            {
                var alreadyExistingForStaffGroupType = false;
                foreach (var implicitlyAssignedStaffGroup in implicitlyAssignedStaffGroupAssignments)
                {
                    if (implicitlyAssignedStaffGroup.StaffGroupType.Id == staffGroupType.Id)
                    {
                        alreadyExistingForStaffGroupType = true;
                    }
                }

                if (!alreadyExistingForStaffGroupType)
                {
                    // Placeholders use a DateFrame built from the largest representable date.
                    implicitlyAssignedStaffGroupAssignments.Add(new StaffGroupStaffAssignmentDto(staff, null, staffGroupType, new DateFrame(ItensoDateUtils.ToItensoDate(DateTime.MaxValue))));
                }
            }

            return implicitlyAssignedStaffGroupAssignments;
        }



        /// <summary>
        /// Spreads one explicit assignment and its higher-ranked groups onto the individual days of
        /// the interval. A null or non-overlapping assignment yields an empty container for the
        /// interval.
        /// </summary>
        private AssignedGroupsPerStaff CalculateImplicitAssignedStaffGroups(StaffGroupStaffAssignmentDto explicitAssignment, IDateFrame interval)
        {
            if (explicitAssignment == null || !explicitAssignment.DateFrame.IntersectsWith(interval))
            {
                return new AssignedGroupsPerStaff(interval);
            }

            var assignedGroupsPerStaff = new AssignedGroupsPerStaff(interval);

            var assignmentWithInterval = new StaffGroupWithIntervalDto(
                explicitAssignment.DateFrame.FirstDate,
                explicitAssignment.DateFrame.LastDate)
            {
                StaffGroup = explicitAssignment.StaffGroup
            };

            // Expands the assignment upward across time, since the parent group may change within
            // the interval.
            var implicitlyAssignedStaffGroups = IncludeHigherRankedAssignments(assignmentWithInterval, interval.ToTimeFrame());

            foreach (var implicitlyAssignedStaffGroup in implicitlyAssignedStaffGroups)
            {
                // Entries without a group contribute no days.
                if (implicitlyAssignedStaffGroup.StaffGroup == null)
                {
                    continue;
                }

                // Each entry's interval is clipped to the requested interval here, because
                // IncludeHigherRankedAssignments returns parent entries with their full history
                // dates.
                var intersection = implicitlyAssignedStaffGroup.Interval.GetIntersection(interval.ToTimeFrame());

                if (intersection == null)
                {
                    continue;
                }

                foreach (var date in intersection.GetDates())
                {
                    assignedGroupsPerStaff.AddAssignedStaffsGroupToDay(date, new List<StaffGroupDto> { implicitlyAssignedStaffGroup.StaffGroup });
                }
            }

            return assignedGroupsPerStaff;
        }

        /// <summary>
        /// Returns the assignment followed by every higher-ranked group that applies during its
        /// overlap with the interval, recursing upward. Each parent is searched only within the
        /// span where its link is valid.
        /// </summary>
        private IList<StaffGroupWithIntervalDto> IncludeHigherRankedAssignments(
            StaffGroupWithIntervalDto assignment,
            ITimeFrame interval)
        {
            var assignments = new List<StaffGroupWithIntervalDto> { assignment };

            // An entry without a group ends the recursion and is returned alone.
            if (assignment.StaffGroup == null)
            {
                return assignments;
            }

            // The history is asked for parent links only within the part of the interval that the
            // current assignment covers.
            var assignedGroups = assignment.StaffGroup.HigherRankedStaffGroupHistory.GetHigherRankedStaffGroups(interval.GetIntersection(assignment.Interval));

            foreach (var staffGroupAssignmentDto in assignedGroups)
            {
                // A link with no group id means no higher-ranked group for that span, so nothing
                // is added for it.
                if (staffGroupAssignmentDto.StaffGroupId == null)
                {
                    continue;
                }

                var staffGroup = GetStaffGroup(staffGroupAssignmentDto.StaffGroupId.Value);

                assignments.AddRange(IncludeHigherRankedAssignments(
                    new StaffGroupWithIntervalDto(staffGroupAssignmentDto.DateFrame.FirstDate, staffGroupAssignmentDto.DateFrame.LastDate)
                    {
                        StaffGroup = staffGroup
                    },
                    staffGroupAssignmentDto.DateFrame.ToTimeFrame().GetIntersection(interval).GetIntersection(assignment.Interval)));
            }

            return assignments;
        }

        /// <summary>
        /// Lists the group over the whole interval, followed by each group of a lower-ranked type
        /// in its hierarchy together with the sub-range in which that group hangs below it. Staff
        /// assigned to any of these count as implicitly assigned to the group.
        /// </summary>
        private IList<StaffGroupAssignmentDto> CalculateAllStaffGroupsIndicatingImplicitStaffGroupAssignment(
            long staffGroupId,
            IDateFrame interval)
        {
            var resultList = new List<StaffGroupAssignmentDto>();

            var staffGroup = staffGroupDataAccessor.GetStaffGroup(staffGroupId);

            resultList.Add(new StaffGroupAssignmentDto(interval.FirstDate, interval.LastDate) { StaffGroupId = staffGroupId });

            var hierarchyOfGroupType = GetAssignedStaffGroupTypeHierarchy(staffGroup.StaffGroupTypeId);

            if (hierarchyOfGroupType != null)
            {

                // Reverse plus TakeWhile visits types from the lowest rank up to, but not
                // including, the group's own type. For hierarchy [A, B, C] and a group of type A,
                // that is C and then B.
                foreach (var groupType in hierarchyOfGroupType.StaffGroupTypeHierarchy.Reverse().TakeWhile(
                    // for readable reasons here the linq statement contains if with return
                    groupType => {
                        return !(groupType == staffGroup.StaffGroupTypeId);
                    }).ToList())
                {
                    foreach (var lowerRankedStaffGroup in GetAllStaffGroupsOfGroupType(groupType))
                    {
                        var timeRange = LowerRankedStaffGroupTimeRange(lowerRankedStaffGroup, staffGroup, interval);

                        // Entries are added only when IsMoment is false.
                        // LowerRankedStaffGroupTimeRange signals that a group is not below this
                        // one with a frame built from DateTime.MinValue alone.
                        if (!timeRange.IsMoment)
                        {
                            var intervalTimeFrame = interval.ToTimeFrame();

                            // Clips to the interval by taking the later start and the earlier end.
                            // Example: range Feb 1 to Dec 31 with interval Jan 1 to Mar 31 gives
                            // Feb 1 to Mar 31.
                            resultList.Add(new StaffGroupAssignmentDto(
                                timeRange.Start > intervalTimeFrame.Start ? new Date(timeRange.Start) : new Date(intervalTimeFrame.Start),
                                timeRange.End < intervalTimeFrame.End ? new Date(timeRange.End) : new Date(intervalTimeFrame.End))
                            { StaffGroupId = lowerRankedStaffGroup.Id });
                        }
                    }
                }

            }
            return resultList;
        }

        /// <summary>
        /// Walks the candidate's parents at the date. It returns true on reaching the target group,
        /// and false when the chain ends or reaches another group of the target's type, which is a
        /// different branch at the same rank.
        /// </summary>
        private bool IsLowerRankedStaffGroup(StaffGroupDto lowerRankedStaffGroup, StaffGroupDto staffGroup, Date date)
        {
            var assignmentHistoyLowerRankedStaffGroup = lowerRankedStaffGroup
                .HigherRankedStaffGroupHistory.GetHigherRankedStaffGroup(date);

            if (assignmentHistoyLowerRankedStaffGroup == null)
            {
                return false;
            }

            if (assignmentHistoyLowerRankedStaffGroup == staffGroup.Id)
            {
                return true;
            }

            var nextHigherRankedStaffGroup = GetStaffGroup(assignmentHistoyLowerRankedStaffGroup.Value);

            if (nextHigherRankedStaffGroup.StaffGroupTypeId == staffGroup.StaffGroupTypeId)
            {
                return false;
            }

            return IsLowerRankedStaffGroup(nextHigherRankedStaffGroup, staffGroup, date);
        }

        /// <summary>
        /// Finds when a candidate group hangs below the given group within the interval: the frame
        /// of the direct link, or else the result of the same search from its parent. A frame built
        /// from DateTime.MinValue means never.
        /// </summary>
        private ITimeFrame LowerRankedStaffGroupTimeRange(StaffGroupDto lowerRankedStaffGroup, StaffGroupDto staffGroup, IDateFrame interval)
        {
            var higherRankedStaffGroups = lowerRankedStaffGroup.HigherRankedStaffGroupHistory.GetHigherRankedStaffGroups(
                interval.ToTimeFrame());

            if (!higherRankedStaffGroups.Any())
            {
                return new TimeFrame(DateTime.MinValue);
            }

            // Every branch of the body returns, so the first entry returned by
            // GetHigherRankedStaffGroups decides the result.
            foreach (var higherRankedStaffGroupAssignment in higherRankedStaffGroups)
            {
                if (higherRankedStaffGroupAssignment.StaffGroupId == null)
                {
                    return new TimeFrame(DateTime.MinValue);
                }

                if (higherRankedStaffGroupAssignment.StaffGroupId == staffGroup.Id)
                {
                    return higherRankedStaffGroupAssignment.DateFrame.ToTimeFrame();
                }

                var higherRankedStaffGroup = GetStaffGroup(higherRankedStaffGroupAssignment.StaffGroupId.Value);

                // A parent of the same type as the target group is a sibling branch, so the answer
                // is never; otherwise the search continues one level up with the same interval.
                return higherRankedStaffGroup.StaffGroupTypeId == staffGroup.StaffGroupTypeId
                    ? new TimeFrame(DateTime.MinValue)
                    : LowerRankedStaffGroupTimeRange(higherRankedStaffGroup, staffGroup, interval);
            }

            return new TimeFrame(DateTime.MinValue);
        }

        /// <summary>
        /// Climbs from the group towards the restricting group at the date and returns the single
        /// group in the chain whose direct parent is the restricting group. Example: S under P
        /// under R gives [P]; if the chain ends or hits another group of R's type, the result is
        /// empty.
        /// </summary>
        private IList<StaffGroupDto> GetAllHigherRankedStaffGroupsRestrictedToStaffGroup(StaffGroupDto staffGroup, StaffGroupDto restrictingStaffGroup, Date date)
        {
            var assignmentHistoyHigherStaffGroup = staffGroup
                .HigherRankedStaffGroupHistory.GetHigherRankedStaffGroup(date);

            if (assignmentHistoyHigherStaffGroup == null)
            {
                return new List<StaffGroupDto>();
            }

            if (assignmentHistoyHigherStaffGroup == restrictingStaffGroup.Id)
            {
                return new List<StaffGroupDto> { staffGroup };
            }

            var nextHigherRankedStaffGroup = GetStaffGroup(assignmentHistoyHigherStaffGroup.Value);

            if (nextHigherRankedStaffGroup.StaffGroupTypeId == restrictingStaffGroup.StaffGroupTypeId)
            {
                return new List<StaffGroupDto>();
            }

            return GetAllHigherRankedStaffGroupsRestrictedToStaffGroup(nextHigherRankedStaffGroup, restrictingStaffGroup, date);
        }

        /// <summary>
        /// Before a group is deleted, records where it is the higher-ranked side are re-pointed to
        /// the group's current parent, and records where it is the lower-ranked side are deleted.
        /// Children therefore move up one level, or lose their parent when none exists today.
        /// </summary>
        private void AdjustStaffGroupHierarchyOfStaffGroupToDelete(StaffGroupDto staffGroup)
        {
            // The parent is taken for today's date, and the same value is written into every
            // matching record, whatever dates that record covers.
            var parentDependenceForCurrentDate = staffGroup.HigherRankedStaffGroupHistory.GetHigherRankedStaffGroup(ItensoDateUtils.ToItensoDate(DateTime.Now));

            foreach (var assignment in staffGroupDataAccessor.GetStaffGroupAssignmentsWithInvolvedStaffGroup(staffGroup.Id))
            {
                var isStaffGroupInAssignmentPartOfHierarchyGroup = assignment.StaffGroupId == staffGroup.Id;
                var isStaffGroupLowerRankedGroupInAssignment = (assignment.LowerRankedStaffGroupId == staffGroup.Id);

                if (isStaffGroupInAssignmentPartOfHierarchyGroup)
                {
                    // A null parent is written as is, which leaves the affected children without a
                    // higher-ranked group in those records.
                    assignment.StaffGroupId = parentDependenceForCurrentDate;
                    staffGroupDataAccessor.UpdateStaffGroupAssignment(assignment);
                }
                else if (isStaffGroupLowerRankedGroupInAssignment)
                {
                    staffGroupDataAccessor.DeleteStaffGroupAssignment(assignment.Id);
                }
            }
        }

        /// <summary>
        /// Throws StaffGroupAbsencesStillExistentException when the group absence core reports
        /// absences for the group, which blocks its deletion.
        /// </summary>
        private async Task CheckIsGroupAbsenceExistentAsync(
            StaffGroupDto staffGroup,
            CancellationToken cancellationToken = default)
        {
            var isAbsenceExistentFlag = await GroupAbsenceCore
                .IsAbsenceExistentAsync(staffGroup.Id, cancellationToken);

            if (isAbsenceExistentFlag)
            {
                throw new StaffGroupAbsencesStillExistentException();
            }
        }

        public string GetNameOfStaffGroup(long staffGroupId)
        {
            var staffGroup = GetStaffGroup(staffGroupId);

            return staffGroup.Name;
        }

        public long GetStaffId(long staffGroupAssignmentId)
        {
            var staffGroupAssignment = GetStaffGroupAssignment(staffGroupAssignmentId);
            return staffGroupAssignment.Staff.Id;
        }

        /// <summary>
        /// Subscribes each observer in turn. The IDisposable handles from Subscribe are not kept,
        /// so these subscriptions cannot be ended through this method's result.
        /// </summary>
        public void SubscribeMany(IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                Subscribe(observer);
            }
        }

        /// <summary>
        /// Adds the observer only if it is not already registered. It returns an Unsubscriber over
        /// the shared list even for an observer that was already present.
        /// </summary>
        public IDisposable Subscribe(IObserver<IList<StaffGroupStaffAssignmentChangedEvent>> observer)
        {
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }

            return new Unsubscriber<IList<StaffGroupStaffAssignmentChangedEvent>>(observers, observer);
        }

        /// <summary>
        /// Notifies all observers of one assignment change. A null assignment, such as an accessor
        /// returning nothing, sends no event.
        /// </summary>
        private void InformSubscribers(ChangedEventType changedEvent, StaffGroupStaffAssignmentDto staffGroupStaffAssignment)
        {
            if (staffGroupStaffAssignment == null)
            {
                return;
            }

            // The single event is wrapped in a one-element list, and that same list instance goes
            // to every observer.
            IList<StaffGroupStaffAssignmentChangedEvent> staffGroupStaffAssignmentChangedEvents = new StaffGroupStaffAssignmentChangedEvent(changedEvent, staffGroupStaffAssignment)
                .ToEnumerable().ToList();

            foreach (var observer in observers)
            {
                // Each OnNext call is handed to DefaultTaskScheduler.StartNew, labelled with a
                // description, instead of being invoked inline here.
                DefaultTaskScheduler.StartNew(() => observer.OnNext(staffGroupStaffAssignmentChangedEvents), "observer pattern for staff group staff assignments");
            }
        }

        /// <summary>
        /// Checks the range before uniqueness, so an out-of-range number such as 0 fails without a
        /// database query.
        /// </summary>
        private void CheckNumber(long? staffGroupId, long number)
        {
            if (number < minStaffGroupNumber || number > maxStaffGroupNumber)
            {
                throw new StaffGroupNumberIsInvalidException();
            }
            // The id is null for a new group and the group's own id on update, as passed by
            // CreateStaffGroup and UpdateStaffGroup.
            if (staffGroupDataAccessor.IsStaffGroupNumberAlreadyUsed(staffGroupId, number))
            {
                throw new StaffGroupNumberIsAlreadyUsedException();
            }
        }
    }
}
