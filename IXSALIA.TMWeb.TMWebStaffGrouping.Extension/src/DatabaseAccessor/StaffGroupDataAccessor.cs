/*
 * Reads and writes staff groups, staff group types, type hierarchies, and the two kinds of dated
 * assignment (staff to group, and lower-ranked group to higher-ranked group) through the shared
 * Entities context. Assignments store only a start; the readers treat the assignment with the
 * latest start on or before a date as the one in force then, and treat a null StaffGroupId as no
 * group. Each write method calls SaveChanges before it returns, so no call depends on a later
 * save. Lookups by id go through the private helpers at the end, which turn a failed Single into a
 * domain not-found exception. The hierarchy item Position values written here (0, 1, 2 … in list
 * order) are what the staff resolution in GetAssignedStaffOfStaffGroupAsEntitiesAsync indexes by.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;
using IXSALIA.TMWeb.TMWebException.StaffGroupManagement;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.User;
using Itenso.TimePeriod;

using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using System.Data.Entity;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor
{
    /// <summary>
    /// Every method works against the one Entities context passed to the constructor, so tracked
    /// entities and pending changes are shared between calls made on the same instance.
    /// </summary>
    public class StaffGroupDataAccessor : BaseDataAccessor, IStaffGroupDataAccessor
    {
        public StaffGroupDataAccessor(TMWebEntities entities) : base(entities)
        {
            
        }

        /// <summary>
        /// Create StaffGroup
        /// </summary>
        /// <param name="staffGroup"></param>
        /// <returns></returns>
        public StaffGroupDto CreateStaffGroup(StaffGroupDto staffGroup) {
            // An unknown type id throws StaffGroupTypeNotFoundException. A leadership or
            // substitute id of 0 or less gives null, which means no person; a positive id that
            // matches no staff throws StaffNotFoundException before anything is added.
            StaffGroupType staffGroupType = GetStaffGroupTypeEntity(staffGroup.StaffGroupTypeId);
            TMWebEntityModel.StaffManagement.Staff leadership = GetStaffEntityIfValidId(staffGroup.LeadershipId);
            TMWebEntityModel.StaffManagement.Staff substitude = GetStaffEntityIfValidId(staffGroup.SubstituteId);

            // The type id goes to the constructor and the same type is also set as the navigation,
            // so both point at the looked-up row.
            StaffGroup staffGroupIteam = new StaffGroup(staffGroupType.Id)
                                             {
                                                 Comment = staffGroup.Comment,
                                                 EMail = staffGroup.EMail,
                                                 Leadership = leadership,
                                                 Name = staffGroup.Name,
                                                 Substitute = substitude,
                                                 StaffGroupType = staffGroupType,
                                                 Number = staffGroup.Number
                                             };

            Entities.StaffGroup.Add(staffGroupIteam);
            // The save runs before the DTO is built, so any values the store fills in on insert
            // are already on the entity when ParseFromEntity reads it.
            Entities.SaveChanges();
            return StaffGroupDto.ParseFromEntity(staffGroupIteam);
        }

        /// <summary>
        /// Delete StaffGroup
        /// </summary>
        /// <param name="staffGroupId"></param>
        /// <returns></returns>
        public StaffGroupDto DeleteStaffGroup(long staffGroupId) {
            StaffGroup staffGroup = GetStaffGroupEntity(staffGroupId);
            // The DTO is taken before Remove so the caller gets the deleted row's data; an unknown
            // id throws StaffGroupNotFoundException and nothing is removed.
            StaffGroupDto staffGroupDto = StaffGroupDto.ParseFromEntity(staffGroup);
            Entities.StaffGroup.Remove(staffGroup);
            Entities.SaveChanges();
            return staffGroupDto;
        }

        /// <summary>
        /// Get StaffGroup
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public StaffGroupDto GetStaffGroup(long id) {

            return StaffGroupDto.ParseFromEntity(GetStaffGroupEntity(id));
        }

        /// <summary>
        /// Get All StaffGroups
        /// </summary>
        /// <returns></returns>
        public IList<StaffGroupDto> GetAllStaffGroups() {
            // ToList runs the query first, because ParseFromEntity is a plain C# method that the
            // query provider cannot turn into SQL; the same pattern is used by the other list
            // readers here.
            return Entities.StaffGroup.ToList().Select(StaffGroupDto.ParseFromEntity).ToList();
        }

        /// <summary>
        /// Gets the staff groups, that are active
        /// </summary>
        /// <returns></returns>
        public IList<StaffGroupDto> GetStaffGroups() {
            // The IsActive filter runs in the database. Only the DTO mapping runs in memory.
            return Entities.StaffGroup.Where(x => x.IsActive).ToList().Select(StaffGroupDto.ParseFromEntity).ToList();
        }

        /// <summary>
        /// Gets the staff groups, that are inactive
        /// </summary>
        /// <returns></returns>
        public IList<StaffGroupDto> GetInactiveStaffGroups() {
            return Entities.StaffGroup.Where(x => !x.IsActive).ToList().Select(StaffGroupDto.ParseFromEntity).ToList();
        }

        /// <summary>
        /// Gets all StaffGroups of staffGroupType.
        /// </summary>
        /// <param name="groupTypeId"></param>
        /// <returns></returns>
        public IList<StaffGroupDto> GetAllStaffGroupsOfGroupType(long groupTypeId) {
            // Filters through the StaffGroupType navigation, so groups whose type does not match
            // are never loaded.
            return Entities.StaffGroup.Where(group => group.StaffGroupType.Id == groupTypeId).ToList().Select(StaffGroupDto.ParseFromEntity).ToList();
        }

        /// <summary>
        /// Gets all staff group staff assignments with by staff group
        /// </summary>
        /// <param name="staffGroupId"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        public IList<StaffAssignmentDto> GetAllStaffAssignmentsOfStaffGroupInInterval(long staffGroupId, ITimeFrame interval) {
            ////all assignments for this specific staff group and the given interval
            IEnumerable<StaffGroupStaffAssignment> assignments = Entities.StaffGroupStaffAssignmentOfActiveStaff;
            IList<StaffAssignmentDto> result = new List<StaffAssignmentDto>();
            // Because assignments is typed as IEnumerable, this Where and the one below run in
            // memory over every row the set yields. Only starts before interval.End are kept; the
            // interval's start is not used in any filter.
            IList<StaffGroupStaffAssignment> assignmentsWith = assignments.Where(assignment => (assignment.StaffGroupId == staffGroupId) && (assignment.Start < interval.End)).ToList();
            // With no qualifying assignment for the group the result stays empty; the type lookup
            // below needs at least one row to read from.
            if (assignmentsWith.Any()) {
                //all assignments with the same staff group type and staff group
                long staffGroupTypeId = assignmentsWith.First().StaffGroupTypeId;
                // These are the same staff's moves to other groups of the same type, including
                // rows whose StaffGroupId is null, since null never equals staffGroupId. A later
                // start here means the staff left the group.
                List<StaffGroupStaffAssignment> assignmentsForType = assignments.Where(assignment => (assignment.StaffGroupTypeId == staffGroupTypeId) && (assignment.StaffGroupId != staffGroupId) && (assignment.Start < interval.End)).ToList();

                // Start dates are gathered per staff for this group and, on the next line, for the
                // sibling groups of the type. Both dictionaries are keyed by the Staff entity.
                IDictionary<TMWebEntityModel.StaffManagement.Staff, IEnumerable<DateTime>> startWith = assignmentsWith.GroupBy(s => s.Staff).ToDictionary(k => k.Key, v => v.Select(v2 => v2.Start));
                IDictionary<TMWebEntityModel.StaffManagement.Staff, IEnumerable<DateTime>> startWithoutId = assignmentsForType.GroupBy(s => s.Staff).ToDictionary(k => k.Key, v => v.Select(v2 => v2.Start));
                //2. find all staff filtering by id
                foreach (TMWebEntityModel.StaffManagement.Staff staff in startWith.Keys) {
                    // All candidate starts are already before interval.End, so this yields the
                    // staff's most recent start in this group.
                    DateTime staffWithLastStart = DateTimeUtils.GetLastBefore(startWith[staff].ToList(), interval.End);
                    //use all staff, which start before
                    if (startWithoutId.ContainsKey(staff)) {
                        DateTime staffWithLastStartWithoutId = DateTimeUtils.GetLastBefore(startWithoutId[staff].ToList(), interval.End);
                        // A sibling start equal to or after the group start counts as having moved
                        // away. Example: this group starting on day 10 and day 40, and a sibling
                        // on day 45, gives 40 <= 45, so the staff is skipped; with the sibling on
                        // day 20 the staff is kept.
                        if (staffWithLastStart <= staffWithLastStartWithoutId)
                            continue;
                    }
                    // Each kept staff gets a frame from the last start in this group up to
                    // interval.End.
                    result.Add(new StaffAssignmentDto(new DateFrame(staffWithLastStart.ToItensoDate(), interval.End.ToItensoDate())) { StaffDto = staff.ToDto() });
                }
            }
            return result;
        }

        /// <summary>
        /// Get the StaffGroupStaffAssignment, that starts last.
        /// </summary>
        /// <param name="assignments"></param>
        /// <returns></returns>
        private static StaffGroupStaffAssignment GetLastStartingAssignment(IList<StaffGroupStaffAssignment> assignments) {
            // Callers pass only non-empty groups, since First throws on an empty list. Among equal
            // starts, the one earliest in the input wins because OrderByDescending is stable.
            return assignments.OrderByDescending(a => a.Start).First();
        }

        /// <summary>
        /// Update StaffGroup
        /// </summary>
        /// <param name="staffGroup"></param>
        /// <returns></returns>
        public StaffGroupDto UpdateStaffGroup(StaffGroupDto staffGroup) {
            StaffGroup staffGroupEntity = GetStaffGroupEntity(staffGroup.Id);

            staffGroupEntity.Comment = staffGroup.Comment;
            staffGroupEntity.EMail = staffGroup.EMail;
            // The navigation and the foreign key are both written. An id of 0 becomes null in
            // each, so the group ends up with no leader rather than a reference to a row 0.
            staffGroupEntity.Leadership = GetStaffEntityIfValidId(staffGroup.LeadershipId);
            staffGroupEntity.LeadershipId = staffGroup.LeadershipId;
            if (staffGroupEntity.LeadershipId == 0) { staffGroupEntity.LeadershipId = null; }
            staffGroupEntity.Name = staffGroup.Name;
            // Only the type navigation is replaced here; an unknown type id throws before anything
            // is saved.
            staffGroupEntity.StaffGroupType = GetStaffGroupTypeEntity(staffGroup.StaffGroupTypeId);
            staffGroupEntity.Substitute = GetStaffEntityIfValidId(staffGroup.SubstituteId);
            // Same handling as the leadership: 0 clears both the Substitute navigation and
            // SubstituteId.
            staffGroupEntity.SubstituteId = staffGroup.SubstituteId;
            if (staffGroupEntity.SubstituteId == 0) { staffGroupEntity.SubstituteId = null; }

            staffGroupEntity.Number = staffGroup.Number;

            Entities.SaveChanges();

            return StaffGroupDto.ParseFromEntity(staffGroupEntity);
        }

        public IList<StaffGroupAssignmentDto> GetHigherRankedStaffGroupHistory(long staffGroupId) {
            StaffGroup staffGroupEntity = GetStaffGroupEntity(staffGroupId);

            List<StaffGroupAssignmentDto> historyDtos = new List<StaffGroupAssignmentDto>();
            // Each stored entry becomes an open-ended DTO running from its start up to
            // DateTime.MaxValue, because entries carry only a start.
            foreach (HigherRankedStaffGroupAssignment entry in staffGroupEntity.HigherRankedStaffGroupHistory) {
                // A null higher-ranked id comes back as 0. SetHigherRankedStaffGroupHistory turns
                // 0 back into null, so the history round-trips between the two methods.
                StaffGroupAssignmentDto stde = new StaffGroupAssignmentDto(new Date(entry.Start), new Date(DateTime.MaxValue)) {
                    StaffGroupId = entry.StaffGroupId.GetValueOrDefault()
                };
                historyDtos.Add(stde);
            }
            return historyDtos;
        }

        /// <summary>
        /// Finds links in which the group is either the higher-ranked or the lower-ranked side.
        /// StaffGroupId is set to the stored higher-ranked id in both cases.
        /// </summary>
        public IEnumerable<StaffGroupAssignmentWithLowerRankedDto> GetStaffGroupAssignmentsWithInvolvedStaffGroup(long staffGroupId) {
            // ToArray fetches the rows before the DTO constructor runs in memory. A link matches
            // whether the group sits on the higher or the lower side, and each link is returned
            // once with an open end.
            IEnumerable<StaffGroupAssignmentWithLowerRankedDto> hierarchyEntries = Entities.HigherRankedStaffGroupAssignment.Where(x => x.StaffGroupId == staffGroupId || x.LowerRankedStaffGroupId == staffGroupId).ToArray().Select(x => new StaffGroupAssignmentWithLowerRankedDto(new Date(x.Start), new Date(DateTime.MaxValue)) {
                Id = x.Id,
                StaffGroupId = x.StaffGroupId,//leadership staff group id
                LowerRankedStaffGroupId = x.LowerRankedStaffGroupId,
            });
            return hierarchyEntries;
        }

        public StaffGroupAssignmentWithLowerRankedDto UpdateStaffGroupAssignment(StaffGroupAssignmentWithLowerRankedDto staffGroupAssignment) {
            // Lookup by the link's own Id; a missing row throws
            // CouldNotGetHigherRankedStaffGroupAssignmentException.
            HigherRankedStaffGroupAssignment hierarcyEntry = Entities.HigherRankedStaffGroupAssignment.SingleOrDefault(x => x.Id == staffGroupAssignment.Id);
            if (hierarcyEntry == null) {
                throw new CouldNotGetHigherRankedStaffGroupAssignmentException();
            }
            hierarcyEntry.StaffGroupId = staffGroupAssignment.StaffGroupId;
            hierarcyEntry.LowerRankedStaffGroupId = staffGroupAssignment.LowerRankedStaffGroupId;
            // Only the start of the DTO's frame is stored. Its end is not kept.
            hierarcyEntry.Start = staffGroupAssignment.DateFrame.FirstDate.DateTime;
            Entities.SaveChanges();
            // The returned DTO is built from the input, not reread from the store, and its end is
            // always DateTime.MaxValue.
            return new StaffGroupAssignmentWithLowerRankedDto(staffGroupAssignment.DateFrame.FirstDate, DateTime.MaxValue.ToItensoDate()) {
                Id = staffGroupAssignment.Id,
                StaffGroupId = staffGroupAssignment.StaffGroupId,
                LowerRankedStaffGroupId = staffGroupAssignment.LowerRankedStaffGroupId,
            };
        }

        public StaffGroupAssignmentWithLowerRankedDto DeleteStaffGroupAssignment(long staffGroupAssignmentId) {
            HigherRankedStaffGroupAssignment hierarcyEntry = Entities.HigherRankedStaffGroupAssignment.SingleOrDefault(x => x.Id == staffGroupAssignmentId);
            if (hierarcyEntry == null) {
                throw new CouldNotDeleteHigherRankedStaffGroupAssignmentException();
            }
            // The DTO is captured before Remove, so it still carries the start and both group ids
            // of the deleted link.
            var deletedAssignment = new StaffGroupAssignmentWithLowerRankedDto(new Date(hierarcyEntry.Start),
                    new Date(DateTime.MaxValue))
                {StaffGroupId = hierarcyEntry.StaffGroupId, LowerRankedStaffGroupId = hierarcyEntry.LowerRankedStaffGroupId};

            Entities.HigherRankedStaffGroupAssignment.Remove(hierarcyEntry);
            Entities.SaveChanges();

            return deletedAssignment;
        }

        public void SetHigherRankedStaffGroupHistory(long groupId, IList<StaffGroupAssignmentDto> assignedHigherRankedGroups) {
            StaffGroup staffGroupEntity = GetStaffGroupEntity(groupId);
            //add/remove hierarchy entries
            if (staffGroupEntity.HigherRankedStaffGroupHistory != null) {
                // RemoveRange has to run before Clear. Once the collection is cleared there is
                // nothing left to mark for deletion, and the old rows would stay in the table.
                Entities.HigherRankedStaffGroupAssignment.RemoveRange(staffGroupEntity.HigherRankedStaffGroupHistory);
                staffGroupEntity.HigherRankedStaffGroupHistory.Clear();
            } else {
                // A null collection is replaced with an empty list so the Add calls below have
                // somewhere to go.
                staffGroupEntity.HigherRankedStaffGroupHistory = new List<HigherRankedStaffGroupAssignment>();
            }

            // The whole history is replaced by the given list. An empty list leaves the group with
            // no higher-ranked entries.
            foreach (StaffGroupAssignmentDto stde in assignedHigherRankedGroups) {
                long? higherRankedStaffGroupId = stde.StaffGroupId;
                // 0 is stored as null, meaning that from this start the group has no higher-ranked
                // group. The staff resolution skips such entries.
                if (higherRankedStaffGroupId == 0) { higherRankedStaffGroupId = null; }
                staffGroupEntity.HigherRankedStaffGroupHistory.Add(new HigherRankedStaffGroupAssignment {
                    LowerRankedStaffGroupId = staffGroupEntity.Id,
                    StaffGroupId = higherRankedStaffGroupId,
                    Start = stde.DateFrame.FirstDate.DateTime,
                });
            }

            // The deletions and the new entries go out in one SaveChanges, so they are committed
            // together.
            Entities.SaveChanges();
        }

        public bool StaffGroupsOfTypeAreExistent(long staffGroupTypeId) {
            return Entities.StaffGroup.Any(s => s.StaffGroupTypeId == staffGroupTypeId);
        }
        /// <summary>
        /// Sets the activity of the staff group to the given value
        /// </summary>
        /// <param name="staffGroupId"></param>
        /// <param name="isActive"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>nothing</returns>
        public async Task SetStaffGroupActivityAsync(long staffGroupId, bool isActive, CancellationToken cancellationToken = default(CancellationToken)) {
            try {
                // First throws when no group has this id. The catch below also receives any
                // failure from the save itself.
                Entities.StaffGroup.First(x => x.Id == staffGroupId).IsActive = isActive;
                await Entities.SaveChangesAsync(cancellationToken);
            } catch {
                // Any failure is rechecked as an existence question. If the check throws
                // StaffGroupNotFoundException, that exception becomes the inner one. Otherwise the
                // wrapper is thrown without it, and the original exception is not attached.
                try {
                    await Entities.CheckIsStaffGroupExistingAsync(staffGroupId, cancellationToken);
                } catch (StaffGroupNotFoundException e) {
                    throw new CouldNotSetStaffGroupActivityException(e);
                }
                throw new CouldNotSetStaffGroupActivityException();
            }
        }

        public bool IsStaffGroupNumberAlreadyUsed(long? staffGroupId, long number) {
            // The row whose Id equals staffGroupId is excluded, so a group that keeps its current
            // number does not count as a clash with itself.
            return Entities.StaffGroup.Any(staffGroupEntity => staffGroupEntity.Id != staffGroupId && staffGroupEntity.Number == number);
        }

        /// <summary>
        /// Gets the ids of all staff group types.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<long> GetAllStaffGroupTypeIds() {
            // The query is returned unexecuted. It runs when the caller enumerates it, so the
            // context must still be alive then.
            return Entities.StaffGroupType.Select(s => s.Id);
        }

        public StaffGroupTypeDto CreateStaffGroupType(StaffGroupTypeDto staffGroupType) {
            // Unlike CreateStaffGroup, the Id is copied from the DTO.
            StaffGroupType staffGroupTypeIteam = new StaffGroupType
                                                     {
                                                         Description = staffGroupType.Description,
                                                         Id = staffGroupType.Id,
                                                         Name = staffGroupType.Name
                                                     };

            Entities.StaffGroupType.Add(staffGroupTypeIteam);
            Entities.SaveChanges();
            return StaffGroupTypeDto.ParseFromEntity(staffGroupTypeIteam);
        }

        public StaffGroupTypeDto DeleteStaffGroupType(long id) {
            StaffGroupType staffGroupType = GetStaffGroupTypeEntity(id);
            StaffGroupTypeDto staffGroupTypeDto = StaffGroupTypeDto.ParseFromEntity(staffGroupType);
            Entities.StaffGroupType.Remove(staffGroupType);
            Entities.SaveChanges();
            return staffGroupTypeDto;
        }

        public StaffGroupTypeDto GetStaffGroupType(long id) {
            return StaffGroupTypeDto.ParseFromEntity(GetStaffGroupTypeEntity(id));
        }

        public IList<StaffGroupTypeDto> GetStaffGroupTypes() {
            return Entities.StaffGroupType.ToList().Select(StaffGroupTypeDto.ParseFromEntity).ToList();
        }

        /// <summary>
        /// Gets all StaffGroupTypeDtos, which are not already in the hierarchy
        /// </summary>
        /// <returns></returns>
        public IEnumerable<StaffGroupTypeDto> GetStaffGroupTypesWithoutHierarchy() {
            IEnumerable<long> staffGroupTypeIdsUsedInAnyHierarchy = Entities.StaffGroupTypeHierarchyItem.Select(x => x.StaffGroupTypeId).Distinct();
            // Keeps only types that no hierarchy item references. ToArray runs the query before
            // the in-memory DTO mapping.
            return Entities.StaffGroupType.Where(x => !staffGroupTypeIdsUsedInAnyHierarchy.Contains(x.Id)).ToArray().Select(x => {
                return StaffGroupTypeDto.ParseFromEntity(x);
            });
        }

        public IEnumerable<StaffGroupTypeWithHierarchyDto> GetStaffGroupTypesWithHierarchy() {
            // Each row is loaded first and then mapped from its paired type and hierarchy.
            return Entities.ExtendedStaffGroupTypeHierarchyItem.ToArray().Select(x => {
                return StaffGroupTypeWithHierarchyDto.ParseFromEntities(x.StaffGroupType, x.Hierarchy);
            });
        }

        public StaffGroupTypeDto UpdateStaffGroupType(StaffGroupTypeDto staffGroupType) {
            // Only Description and Name change. An unknown id throws
            // StaffGroupTypeNotFoundException.
            StaffGroupType staffGroupTypeEntity = GetStaffGroupTypeEntity(staffGroupType.Id);

            staffGroupTypeEntity.Description = staffGroupType.Description;
            staffGroupTypeEntity.Name = staffGroupType.Name;

            Entities.SaveChanges();

            return StaffGroupTypeDto.ParseFromEntity(staffGroupTypeEntity);
        }

        public IList<StaffGroupStaffAssignmentDto> GetAllStaffGroupAssignmentsOfStaff(long staffId) {
            // AsNoTracking loads the rows without attaching them to the context, so the DTOs
            // reflect the store and nothing here becomes a pending change.
            return Entities.StaffGroupStaffAssignmentOfActiveStaff.AsNoTracking().Where(assignment => assignment.Staff.Id == staffId).ToList().Select(StaffGroupStaffAssignmentDto.ParseFromEntity).ToList();
        }

        public IList<StaffGroupStaffAssignmentDto> GetAllStaffGroupAssignmentsOfStaffStartingBefore(long staffId, Date date) {
            // Keeps only assignments starting strictly before the date; one starting on that date
            // is left out.
            return Entities.StaffGroupStaffAssignmentOfActiveStaff.AsNoTracking().Where(assignment => assignment.Staff.Id == staffId && assignment.Start < date.DateTime).ToList().Select(StaffGroupStaffAssignmentDto.ParseFromEntity).ToList();
        }

        public IList<StaffGroupStaffAssignmentDto> GetAllStaffGroupAssignmentsOfStaffAndTypeHierarchy(long staffId, long typeHierarchy) {
            StaffGroupTypeHierarchyDto hierarchy = GetStaffGroupTypeHierarchy(typeHierarchy);
            // The hierarchy is loaded first, so an unknown hierarchy id throws
            // StaffGroupTypeHierarchyNotFoundException. Its type-id list then limits the
            // assignments by type.
            return Entities.StaffGroupStaffAssignmentOfActiveStaff.Where(assignment => assignment.Staff.Id == staffId && hierarchy.StaffGroupTypeHierarchy.Contains(assignment.StaffGroupTypeId)).ToList().Select(StaffGroupStaffAssignmentDto.ParseFromEntity).ToList();
        }

        public IList<StaffGroupStaffAssignmentDto> GetAllStaffGroupAssignments() {
            return Entities.StaffGroupStaffAssignmentOfActiveStaff.AsNoTracking().ToList().Select(StaffGroupStaffAssignmentDto.ParseFromEntity).ToList();
        }

        public IList<StaffGroupStaffAssignmentDto> GetAllStaffGroupAssignmentsForGroupType(long groupTypeId, long staffId) {
            // Returns every assignment of the staff in that type, including ones that have since
            // been superseded, in no particular order.
            return Entities.StaffGroupStaffAssignmentOfActiveStaff.AsNoTracking().Where(assignment => assignment.StaffGroupTypeId == groupTypeId && assignment.StaffId == staffId).ToList().Select(StaffGroupStaffAssignmentDto.ParseFromEntity).ToList();
        }

        public IList<StaffDto> GetStaffWithoutAssignedStaffGroup(Date date, bool? staffActivity = true) {
            // The public default of true restricts the result to active staff, while the helper on
            // its own defaults to null, which applies no activity filter.
            return GetStaffWithoutAssignedStaffGroupAsEntities(date, staffActivity).AsNoTracking().ToList().Select(x => x.ToDto()).ToList();
        }

        private IQueryable<TMWebEntityModel.StaffManagement.Staff> GetStaffWithoutAssignedStaffGroupAsEntities(Date date, bool? staffActivity = null) {
            // Reads the full assignment set, not the active-staff one, and groups every start on
            // or before the date by staff.
            var availableStaffWithAssignments = Entities.StaffGroupStaffAssignment.Where(a => a.Start <= date.DateTime).GroupBy(a => a.StaffId);

            //get latest staff group assignments for each staff
            var latestAssignments = new List<StaffGroupStaffAssignment>();
            foreach (var availableStaffWithAssignment in availableStaffWithAssignments) {
                // Both branches pick the staff's latest assignment. A staff counts as assigned
                // only when that assignment names a group. Example: group 5 on day 1 and a
                // null-group row on day 10, asked on day 12, gives a latest row with no group, so
                // the staff is returned as unassigned.
                if (availableStaffWithAssignment.Count() > 1) {
                    var lastStartingAssignment = GetLastStartingAssignment(availableStaffWithAssignment.ToList());
                    if (lastStartingAssignment.StaffGroupId != null) {
                        latestAssignments.Add(lastStartingAssignment); //take the latest
                    }
                } else {
                    var assignment = availableStaffWithAssignment.First();
                    if (assignment.StaffGroupId != null) {
                        latestAssignments.Add(assignment);
                    }
                }
            }
            IEnumerable<long> idsOfStaffWithStaffGroupAssignment = latestAssignments.Select(s => s.StaffId);

            // Staff with no assignment before the date at all also pass this filter, because none
            // of their ids appears in the list.
            IQueryable<TMWebEntityModel.StaffManagement.Staff> availableStaff = Entities.Staff.Where(staff => idsOfStaffWithStaffGroupAssignment.All(id => id != staff.Id));
            // true keeps only active staff, false keeps only inactive staff, and null applies no
            // activity filter.
            if (staffActivity != null && staffActivity.Value) {
                availableStaff = availableStaff.Where(x => x.IsActive);
            } else if (staffActivity != null && !staffActivity.Value) {
                availableStaff = availableStaff.Where(x => !x.IsActive);
            }
            // Still a query. The caller adds AsNoTracking and runs it.
            return availableStaff;
        }

        public IEnumerable<StaffDto> GetStaffNotAssignedToStaffGroupsInTypeHierachy(Date date, long staffGroupTypeHierachy) {
            List<TMWebEntityModel.StaffManagement.Staff> freeStaff = new List<TMWebEntityModel.StaffManagement.Staff>();

            //staff group types of the hierarchy
            long[] staffGroupTypesOfHierachy = (from i in Entities.StaffGroupTypeHierarchyItem
                                                where i.HierarchyId == staffGroupTypeHierachy
                                                select i.StaffGroupTypeId).ToArray();

            // Only assignments in the hierarchy's types and starting on or before the date are
            // considered. An unknown or empty hierarchy id yields no type ids and so no
            // assignments.
            var availableStaffWithAssignments = (from a in Entities.StaffGroupStaffAssignmentOfActiveStaff
                                                 where staffGroupTypesOfHierachy.Contains(a.StaffGroupTypeId) && a.Start <= date.DateTime
                                                 group a by a.StaffId);

            //get latest staff group assignments for each staff
            List<StaffGroupStaffAssignment> latestAssignments = new List<StaffGroupStaffAssignment>();
            // The same latest-start rule as in GetStaffWithoutAssignedStaffGroupAsEntities, but
            // across all types of the hierarchy together: only the single latest start among them
            // decides whether the staff counts as assigned.
            foreach (var availableStaffWithAssignment in availableStaffWithAssignments) {
                if (availableStaffWithAssignment.Count() > 1) {
                    StaffGroupStaffAssignment lastStartingAssignment = GetLastStartingAssignment(availableStaffWithAssignment.ToList());
                    if (lastStartingAssignment.StaffGroupId.HasValue) {
                        latestAssignments.Add(lastStartingAssignment); //take the latest
                    }
                } else {
                    StaffGroupStaffAssignment assignment = availableStaffWithAssignment.First();
                    if (assignment.StaffGroupId.HasValue) {
                        latestAssignments.Add(assignment);
                    }
                }
            }

            //exclude staff with assignments in the hierachy
            freeStaff.AddRange(Entities.ActiveStaff.ToArray().Except(latestAssignments.Select(a => a.Staff)).ToList());

            // freeStaff holds every active staff except those whose latest hierarchy assignment
            // names a group. With no such assignments, every active staff is returned.
            return freeStaff.Select(s => s.ToDto());
        }

        public StaffGroupStaffAssignmentDto AssignStaffGroupToStaff(long staffId, long staffGroupId, IDateFrame interval) {
            TMWebEntityModel.StaffManagement.Staff staffEntity = GetStaffEntity(staffId);
            StaffGroup staffGroupEntity = GetStaffGroupEntity(staffGroupId);
            // Only the first date of the interval is stored as the start; its end is not kept.
            StaffGroupStaffAssignment staffGroupAssignment = new StaffGroupStaffAssignment(staffEntity, staffGroupEntity, interval.FirstDate.DateTime);
            Entities.StaffGroupStaffAssignment.Add(staffGroupAssignment);
            Entities.SaveChanges();
            return StaffGroupStaffAssignmentDto.ParseFromEntity(staffGroupAssignment);
        }

        public StaffGroupStaffAssignmentDto RemoveStaffFromStaffGroupType(long staffId, long groupTypeId, Date from) {
            TMWebEntityModel.StaffManagement.Staff staff = GetStaffEntity(staffId);
            StaffGroupType type = GetStaffGroupTypeEntity(groupTypeId);
            // No row is deleted. Removal is a new assignment built from the type alone, so readers
            // see it as the latest start and, when its StaffGroupId is null, as no group.
            StaffGroupStaffAssignment staffGroupAssignment = new StaffGroupStaffAssignment(staff, type, from.DateTime);
            // DbSet.Add returns the entity it was given, so the DTO below comes from the same
            // object that was saved.
            StaffGroupStaffAssignment resultStaffGroupStaffAssignment = Entities.StaffGroupStaffAssignment.Add(staffGroupAssignment);
            Entities.SaveChanges();
            return StaffGroupStaffAssignmentDto.ParseFromEntity(resultStaffGroupStaffAssignment);
        }

        public StaffGroupStaffAssignmentDto UpdateStaffGroupStaffAssignment(StaffGroupStaffAssignmentDto staffGroupAssignment) {
            StaffGroupStaffAssignment staffGroupAssignmentEntity = GetStaffGroupStaffAssignmentEntity(staffGroupAssignment.Id);

            // The DTO's Staff and StaffGroup must be non-null. An unknown staff id throws; a group
            // id of 0 or less clears the group.
            staffGroupAssignmentEntity.Staff = GetStaffEntity(staffGroupAssignment.Staff.Id);
            staffGroupAssignmentEntity.StaffGroup = GetStaffGroupEntityIfValidId(staffGroupAssignment.StaffGroup.Id);
            // With a group, the type is taken from that group so the two always match. Without
            // one, the DTO's type is used, and an id of 0 or less leaves it null.
            staffGroupAssignmentEntity.StaffGroupType = GetStaffGroupTypeEntityIfValidId(staffGroupAssignmentEntity.StaffGroup != null ? staffGroupAssignmentEntity.StaffGroup.StaffGroupType.Id : staffGroupAssignment.StaffGroupType.Id);

            staffGroupAssignmentEntity.Start = staffGroupAssignment.DateFrame.FirstDate.DateTime;

            Entities.SaveChanges();

            return StaffGroupStaffAssignmentDto.ParseFromEntity(staffGroupAssignmentEntity);
        }

        public StaffGroupStaffAssignmentDto GetStaffGroupAssignment(long id) {
            return StaffGroupStaffAssignmentDto.ParseFromEntity(GetStaffGroupStaffAssignmentEntity(id));
        }

        public StaffGroupStaffAssignmentDto DeleteStaffGroupStaffAssignment(long id) {
            StaffGroupStaffAssignment staffGroupAssignment = GetStaffGroupStaffAssignmentEntity(id);
            StaffGroupStaffAssignmentDto staffGroupAssignmentDto = StaffGroupStaffAssignmentDto.ParseFromEntity(staffGroupAssignment);
            // This is a hard delete, unlike RemoveStaffFromStaffGroupType, which records a removal
            // as a new row.
            Entities.StaffGroupStaffAssignment.Remove(staffGroupAssignment);
            Entities.SaveChanges();
            return staffGroupAssignmentDto;
        }

        public async Task<IList<StaffDto>> GetAssignedStaffOfStaffGroupAsync(long staffGroupId, Date date, bool? staffActivity = true, CancellationToken cancellationToken = default(CancellationToken)) {
            // Both public readers share the entity resolution below and differ only in the
            // projection: full DTOs here, plain ids in the next method.
            return (await GetAssignedStaffOfStaffGroupAsEntitiesAsync(staffGroupId, date, staffActivity, cancellationToken)).Select(x => x.ToDto()).ToList();
        }

        public async Task<IList<long>> GetIdsOfAssignedStaffOfStaffGroupAsync(long staffGroupId, Date date, bool? staffActivity = true, CancellationToken cancellationToken = default(CancellationToken)) {
            return (await GetAssignedStaffOfStaffGroupAsEntitiesAsync(staffGroupId, date, staffActivity, cancellationToken)).Select(x => x.Id).ToList();
        }

        private async Task<IEnumerable<TMWebEntityModel.StaffManagement.Staff>> GetAssignedStaffOfStaffGroupAsEntitiesAsync(long staffGroupId, Date date, bool? staffActivity = true, CancellationToken cancellationToken = default(CancellationToken)) {
            // This set grows as lower-ranked groups are found under the requested group. A staff
            // is then counted when their latest relevant assignment points into it.
            IList<long> implicitStaffGroupIds = new List<long> {staffGroupId}; //the specifc staffgroup

            StaffGroup staffGroup = await Entities.StaffGroup.FirstOrDefaultAsync(staffGroupEntity => staffGroupEntity.Id == staffGroupId, cancellationToken);
            // A missing group throws StaffGroupNotFoundException before any hierarchy work is
            // done.
            if (staffGroup == null) {
                throw new StaffGroupNotFoundException();
            }
            // Starts with the group's own type and gains every type of every hierarchy containing
            // that type. The own type can therefore appear twice, which the Max and Distinct below
            // tolerate.
            IList<long> staffGroupTypeIdsOfHierarchy = new List<long> { staffGroup.StaffGroupTypeId };
            //find all staff group types of current hierarchy
            IEnumerable<long> hierarchyIds = await Entities.StaffGroupTypeHierarchyItem.Where(
                staffGroupTypeHierarchyItemEntity => staffGroupTypeHierarchyItemEntity.StaffGroupTypeId == staffGroup.StaffGroupTypeId).Select(
                staffGroupTypeHierarchyItemEntity => staffGroupTypeHierarchyItemEntity.HierarchyId).Distinct().ToListAsync(cancellationToken);

            foreach (long hierarchyId in hierarchyIds) {
                StaffGroupTypeHierarchy hierarchy = await Entities.StaffGroupTypeHierarchy.Include(staffGroupTypeHierarchyEntity => staffGroupTypeHierarchyEntity.Hierarchy).FirstOrDefaultAsync(staffGroupTypeHierarchyEntity => staffGroupTypeHierarchyEntity.Id == hierarchyId, cancellationToken);
                if (hierarchy == null) {
                    throw new StaffGroupTypeHierarchyNotFoundException();
                }
                // hierarchy.Hierarchy is loaded by the Include above.
                staffGroupTypeIdsOfHierarchy.AddRange(hierarchy.Hierarchy.Select(x => x.StaffGroupTypeId));
                //find the order of occurence in order to find the lower ranked staff group types
                IList<StaffGroupTypeHierarchyItem> hierarchyItems = hierarchy.Hierarchy.OrderBy(hierarchyItem => hierarchyItem.Position).ToList();
                // The item is found because the hierarchy was selected by this type. Its Position
                // value is then used as an index into the sorted list, which holds only while
                // positions run 0..n-1 without gaps, as the create and update methods write them.
                int currentStaffGroupHierarchyPosition = hierarchyItems.FirstOrDefault(hierarchyItem => hierarchyItem.StaffGroupTypeId == staffGroup.StaffGroupTypeId).Position;
                //find the lower ranked staff group types. start at the item directly after the refenrence staff group type
                for (int currentHierarchyPosition = currentStaffGroupHierarchyPosition + 1; currentHierarchyPosition < hierarchyItems.Count; currentHierarchyPosition++) {
                    //assigned staff group type of the current hierarchy entity
                    StaffGroupTypeHierarchyItem lowerHierarchyItem = hierarchyItems[currentHierarchyPosition];
                    // Positions are walked from the top downward, so a group's parent has already
                    // been added when its own level is reached. Example: A at position 0, B under
                    // A at 1, C under B at 2 gives first {A}, then B joins via A, then C joins via
                    // B.
                    long staffGroupTypeIdAssignedToCurrentHierarchyItem = lowerHierarchyItem.StaffGroupTypeId;
                    //current hierarchy entities staff groups
                    foreach (StaffGroup currentLowerRankedStaffGroup in await Entities.StaffGroup.Include(staffGroupEntity => staffGroupEntity.HigherRankedStaffGroupHistory).Where(staffGroupEntity => staffGroupEntity.StaffGroupTypeId == staffGroupTypeIdAssignedToCurrentHierarchyItem).ToListAsync(cancellationToken)) {
                        // The link in force at the date is the one with the latest start on or
                        // before it; among equal starts, the one that sorts last is taken.
                        HigherRankedStaffGroupAssignment higherRankedStaffGroupAssignment = currentLowerRankedStaffGroup.HigherRankedStaffGroupHistory.Where(entry => entry.Start <= date.DateTime).OrderBy(entry => entry.Start).LastOrDefault();
                        // A null link or a null higher-ranked id adds nothing. A group whose
                        // current parent is outside the set stays out, along with everything below
                        // it.
                        if (higherRankedStaffGroupAssignment != null && higherRankedStaffGroupAssignment.StaffGroupId != null && implicitStaffGroupIds.Contains(higherRankedStaffGroupAssignment.StaffGroupId.Value))//higher ranked staff group is somewhere in the middle of the hierarchy and superiors components are implicit assigned staff too
                        {
                            implicitStaffGroupIds.Add(higherRankedStaffGroupAssignment.LowerRankedStaffGroupId);
                        }
                    }
                }
            }
            // Assignments that start after the date are left out. When staffActivity is non-null,
            // only staff whose IsActive equals it remain; null applies no activity filter.
            IQueryable<StaffGroupStaffAssignment> staffGroupStaffAssignmentEntitys = Entities.StaffGroupStaffAssignment.Where(entry => entry.Start <= date.DateTime);
            if (staffActivity != null) {
                staffGroupStaffAssignmentEntitys = staffGroupStaffAssignmentEntitys.Where(x => x.Staff.IsActive == staffActivity.Value);
            }

            //group associations by Staff. The staffassignment is aggregated to the staff group of the staff
            var staffGroupAssociations = staffGroupStaffAssignmentEntitys.Join(staffGroupTypeIdsOfHierarchy, staffGroupStaffAssignmentEntity => staffGroupStaffAssignmentEntity.StaffGroupTypeId, staffGroupTypeId => staffGroupTypeId, (staffGroupStaffAssignmentEntity, implicitStaffGroupId) => staffGroupStaffAssignmentEntity).GroupBy(staffGroupStaffAssignmentEntity => staffGroupStaffAssignmentEntity.StaffId);
            // Assignments are joined to the hierarchy's type ids and grouped per staff, so a move
            // into any group of these types can supersede membership in the requested subtree.
            IList<TMWebEntityModel.StaffManagement.Staff> assignedStaff = new List<TMWebEntityModel.StaffManagement.Staff>();
            foreach (var staffGroupAssociation in await staffGroupAssociations.ToListAsync(cancellationToken)) {
                // The staff's latest assignment among these types decides. A later move to a group
                // outside the subtree, or a null-group removal, excludes the staff.
                DateTime latestRelevantAssignmentDate = staffGroupAssociation.Max(assignmentEntity => assignmentEntity.Start);
                // Distinct drops the repeated rows that the join produces when a type id appears
                // twice in the list. Among equal starts, FirstOrDefault takes whichever comes
                // first.
                StaffGroupStaffAssignment latestRelevantAssignment = staffGroupAssociation.Distinct().FirstOrDefault(assignmentEntity => assignmentEntity.Start == latestRelevantAssignmentDate);
                if (latestRelevantAssignment != null && latestRelevantAssignment.StaffGroupId != null && implicitStaffGroupIds.Contains(latestRelevantAssignment.StaffGroupId.Value)) //is assigned to one of the implicit (lower ranked) staff groups
                {
                    assignedStaff.Add(latestRelevantAssignment.Staff);
                }
            }
            return assignedStaff;
        }

        public StaffGroupTypeHierarchyDto CreateStaffGroupTypeHierarchy(StaffGroupTypeHierarchyDto staffGroupTypeHierarchy) {
            // Only Name and Description come from the DTO. The item list is written separately
            // below.
            StaffGroupTypeHierarchy staffGroupHieryEntity = new StaffGroupTypeHierarchy {
                Description = staffGroupTypeHierarchy.Description,
                Name = staffGroupTypeHierarchy.Name
            };

            Entities.StaffGroupTypeHierarchy.Add(staffGroupHieryEntity);
            // The hierarchy row is saved on its own, before its items are added and saved in a
            // second SaveChanges.
            Entities.SaveChanges();
            //add hierarchy
            int currentPosition = 0;
            // Positions follow the list order starting at 0, so the first type is the top rank and
            // later ones rank lower, matching how the staff resolution reads them.
            foreach (long groupType in staffGroupTypeHierarchy.StaffGroupTypeHierarchy) {
                StaffGroupTypeHierarchyItem staffGroupHieryItemEntity = new StaffGroupTypeHierarchyItem {
                    Position = currentPosition,
                    Hierarchy = staffGroupHieryEntity,
                    StaffGroupTypeId = groupType
                };
                Entities.StaffGroupTypeHierarchyItem.Add(staffGroupHieryItemEntity);
                currentPosition++;
            }
            Entities.SaveChanges();
            return StaffGroupTypeHierarchyDto.ParseFromEntity(staffGroupHieryEntity);
        }

        public StaffGroupTypeHierarchyDto DeleteStaffGroupTypeHierarchy(long id) {
            StaffGroupTypeHierarchy staffGroupHierarchy = GetStaffGroupTypeHierarchyEntity(id);
            StaffGroupTypeHierarchyDto staffGroubHierarchyDto = StaffGroupTypeHierarchyDto.ParseFromEntity(staffGroupHierarchy);
            Entities.StaffGroupTypeHierarchy.Remove(staffGroupHierarchy);
            Entities.SaveChanges();
            return staffGroubHierarchyDto;
        }

        public StaffGroupTypeHierarchyDto UpdateStaffGroupTypeHierarchy(StaffGroupTypeHierarchyDto staffGroupTypeHierarchy) {
            // An unknown id throws StaffGroupTypeHierarchyNotFoundException before anything
            // changes.
            StaffGroupTypeHierarchy staffTypeHierarchyEntity = GetStaffGroupTypeHierarchyEntity(staffGroupTypeHierarchy.Id);

            staffTypeHierarchyEntity.Description = staffGroupTypeHierarchy.Description;
            staffTypeHierarchyEntity.Name = staffGroupTypeHierarchy.Name;

            //delete hierarchy
            Entities.StaffGroupTypeHierarchyItem.RemoveRange(staffTypeHierarchyEntity.Hierarchy);
            // The removal of the old items is saved before the rebuild, so the list is recreated
            // from scratch.
            Entities.SaveChanges();
            //recreate whole hierarchy
            int currentPosition = 0;
            // Each type in the list gets the next position, so positions again run 0..n-1 in list
            // order.
            foreach (long groupType in staffGroupTypeHierarchy.StaffGroupTypeHierarchy) {
                StaffGroupTypeHierarchyItem staffGroupHieryItemEntity = staffTypeHierarchyEntity.Hierarchy.SingleOrDefault(i => i.StaffGroupTypeId == groupType);
                if (staffGroupHieryItemEntity == null) {
                    staffGroupHieryItemEntity = new StaffGroupTypeHierarchyItem {
                        Hierarchy = staffTypeHierarchyEntity,
                        StaffGroupTypeId = groupType
                    };
                    Entities.StaffGroupTypeHierarchyItem.Add(staffGroupHieryItemEntity);
                }
                staffGroupHieryItemEntity.Position = currentPosition;
                currentPosition++;
            }
            Entities.SaveChanges();
            return StaffGroupTypeHierarchyDto.ParseFromEntity(staffTypeHierarchyEntity);
        }

        public StaffGroupTypeHierarchyDto GetStaffGroupTypeHierarchy(long id) {
            return StaffGroupTypeHierarchyDto.ParseFromEntity(GetStaffGroupTypeHierarchyEntity(id));
        }

        public IList<StaffGroupTypeHierarchyDto> GetAllStaffGroupTypeHierarchies() {
            return Entities.StaffGroupTypeHierarchy.ToList().Select(StaffGroupTypeHierarchyDto.ParseFromEntity).ToList();
        }

        public StaffGroupTypeHierarchyDto GetAssignedStaffGroupTypeHierarchy(long staffGroupTypeId) {
            TMWebEntityModel.StaffGroupManagement.StaffGroupTypeHierarchy hierarchyEntity = GetAssignedStaffGroupTypeHierarchyEntity(staffGroupTypeId);
            // Returns null when the type belongs to no hierarchy. The helper's SingleOrDefault
            // throws InvalidOperationException, which is not translated, when the type has items
            // in more than one hierarchy.
            return hierarchyEntity == null ? null : StaffGroupTypeHierarchyDto.ParseFromEntity(hierarchyEntity);
        }

        public IList<StaffGroupTypeDto> GetAllStaffGroupTypesOfGroupTypeHierarchy(long groupTypeHierarchyId) {
            // The result is discarded. The call is there so an unknown id throws
            // StaffGroupTypeHierarchyNotFoundException instead of yielding an empty list.
            GetStaffGroupTypeHierarchyEntity(groupTypeHierarchyId);
            // No OrderBy is applied, so the types are not guaranteed to come back in Position
            // order.
            return Entities.StaffGroupTypeHierarchyItem.Where(item => item.HierarchyId == groupTypeHierarchyId).Select(item => item.StaffGroupType).ToList().Select(StaffGroupTypeDto.ParseFromEntity).ToList();
        }

        /// <summary>
        /// Gets all lower ranked staff groups of the given staff group via the history
        /// </summary>
        /// <param name="staffGroupId"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public IList<StaffGroupDto> GetAllLowerRankedStaffGroups(long staffGroupId, Date date) {
            List<StaffGroupDto> result = new List<StaffGroupDto>();
            // For each lower-ranked group, this takes the latest link start on or before the date,
            // which is the link in force then.
            var latestAssignments = Entities.HigherRankedStaffGroupAssignment.Where(assignment => assignment.Start <= date.DateTime).GroupBy(assignment => assignment.LowerRankedStaffGroupId, assignment => assignment.Start, (key, g) => new { LowerRankedStaffGroupId = key, Start = g.Max() });
            // Joining every link with those maxima keeps only the links in force at the date.
            // Those pointing at staffGroupId are its direct children. Example: B under A from day
            // 1 and under C from day 5 is a child of A on day 3 but not on day 6.
            foreach (StaffGroup lowerStaffGroup in Entities.HigherRankedStaffGroupAssignment.Join(latestAssignments, all => all.LowerRankedStaffGroupId, current => current.LowerRankedStaffGroupId, (all, current) => new { All = all, Current = current }).Where(a => a.All.Start == a.Current.Start && a.All.StaffGroupId == staffGroupId).Select(a => a.All.LowerRankedStaffGroup).ToList()) {
                result.Add(StaffGroupDto.ParseFromEntity(lowerStaffGroup));
                // Recursion makes the list depth-first: each child is followed by all of its own
                // descendants before the next child.
                result.AddRange(GetAllLowerRankedStaffGroups(lowerStaffGroup.Id, date));
            }
            return result;
        }

        #region helpers

        private TMWebEntityModel.StaffGroupManagement.StaffGroupTypeHierarchy GetAssignedStaffGroupTypeHierarchyEntity(long staffGroupTypeId) {
            // The ?. operator yields null when the type has no hierarchy item.
            return Entities.StaffGroupTypeHierarchyItem.SingleOrDefault(item => item.StaffGroupTypeId == staffGroupTypeId)?.Hierarchy;
        }

        private StaffGroup GetStaffGroupEntityIfValidId(long staffGroupId) {
            // Ids of 0 or less mean no group and give null instead of a lookup.
            return staffGroupId > 0 ? GetStaffGroupEntity(staffGroupId) : null;
        }

        private StaffGroup GetStaffGroupEntity(long staffGroupId) {
            try {
                // Single throws InvalidOperationException when no row matches. That is rethrown as
                // StaffGroupNotFoundException carrying the id, and the other lookups below follow
                // the same pattern.
                return Entities.StaffGroup.Single(t => t.Id == staffGroupId);
            } catch (InvalidOperationException) {
                throw new StaffGroupNotFoundException(staffGroupId);
            }
        }

        private StaffGroupType GetStaffGroupTypeEntityIfValidId(long staffGroupTypeId) {
            // Ids of 0 or less mean no type and give null.
            return staffGroupTypeId > 0 ? GetStaffGroupTypeEntity(staffGroupTypeId) : null;
        }

        private StaffGroupType GetStaffGroupTypeEntity(long staffGroupTypeId) {
            try {
                // No match becomes StaffGroupTypeNotFoundException with the id.
                return Entities.StaffGroupType.Single(t => t.Id == staffGroupTypeId);
            } catch (InvalidOperationException) {
                throw new StaffGroupTypeNotFoundException(staffGroupTypeId);
            }
        }

        private StaffGroupStaffAssignment GetStaffGroupStaffAssignmentEntity(long assignmentId) {
            try {
                // No match becomes StaffGroupStaffAssignmentNotFoundException with the id.
                return Entities.StaffGroupStaffAssignment.Single(t => t.Id == assignmentId);
            } catch (InvalidOperationException) {
                throw new StaffGroupStaffAssignmentNotFoundException(assignmentId);
            }
        }

        private TMWebEntityModel.StaffManagement.Staff GetStaffEntityIfValidId(long staffId) {
            // Ids of 0 or less mean no staff, which is how empty leadership and substitute values
            // are passed in.
            return staffId > 0 ? GetStaffEntity(staffId) : null;
        }

        private TMWebEntityModel.StaffManagement.Staff GetStaffEntity(long staffId) {
            try {
                // No match becomes StaffNotFoundException from the staff management exceptions.
                return Entities.Staff.Single(t => t.Id == staffId);
            } catch (InvalidOperationException) {
                throw new TMWebException.StaffManagement.StaffNotFoundException(staffId);
            }
        }

        private StaffGroupTypeHierarchy GetStaffGroupTypeHierarchyEntity(long staffGroupTypeHierarchyId) {
            try {
                // No match becomes StaffGroupTypeHierarchyNotFoundException with the id.
                return Entities.StaffGroupTypeHierarchy.Single(t => t.Id == staffGroupTypeHierarchyId);
            } catch (InvalidOperationException) {
                throw new StaffGroupTypeHierarchyNotFoundException(staffGroupTypeHierarchyId);
            }
        }

        #endregion
    }
}
