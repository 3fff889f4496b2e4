using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using static IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.ItensoDateUtils;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.Controller
{
    /// <summary>
    /// Every action sits under this prefix and requires an authenticated user; per-record access is
    /// checked through the AccessResource attribute on each id parameter.
    /// </summary>
    [RoutePrefix("api/staff-group-assignment")]
    [System.Web.Http.Authorize]
    public class StaffGroupAssignmentController : TMWebBaseController
    {
        readonly IStaffGroupCore staffGroupCore;


        /// <summary>
        /// The core is supplied through the constructor so that all reads and writes of assignments
        /// go through one service.
        /// </summary>
        public StaffGroupAssignmentController(IStaffGroupCore staffGroupCore)
        {
            this.staffGroupCore = staffGroupCore;
        }


        /// <summary>
        /// Update or Alter the staff group assignment with new StaffGroup or new Start date. Throws a 404 if the staff group assignment doesn't exists. Throws a 400 if conflicting with assignments.
        /// </summary>
        /// <param name="staffAssignment"></param>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        /// <exception cref="HttpResponseException"></exception>
        [RouteAttribute("{id}")]
        [VerifyFeature(FeatureTypeWebApi.NEW_MANDATORY)]
        public async Task<GetStaffGroupStaffAssignmentBindingModel> PutStaffGroupAssignmentAsync([FromBody] PutStaffGroupStaffAssignmentBindingModel staffAssignment, [AccessResource(ResourceType.STAFF_GROUP_ASSIGNMENT_AND_STAFF_GROUPS_FROM_STAFF_DELETABLE_FOR_CURRENT_STAFF)] long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // prepare staff group staff assignment that should be updated 
            StaffGroupStaffAssignmentDto staffAssignmentEntity = staffGroupCore.GetStaffGroupAssignment(id);

            // Only the first day is replaced; the existing last date is kept, so an open-ended
            // assignment stays open-ended and a bounded one keeps its end. Any time of day in the
            // posted start is dropped by taking the date part before conversion.
            staffAssignmentEntity.DateFrame = new DateFrame(staffAssignment.Start.Date.ToItensoDate(), staffAssignmentEntity.DateFrame.LastDate);
            // parse entity from bindingmodel
            if (staffAssignment.GroupId > 0)
            {
                // The group is loaded by id from the core, so the client can only name a group,
                // not send its data. The type is then taken from that loaded group rather than
                // from the request, so group and type always agree.
                staffAssignmentEntity.StaffGroup = this.staffGroupCore.GetStaffGroup(staffAssignment.GroupId);
                staffAssignmentEntity.StaffGroupType = this.staffGroupCore.GetStaffGroupType(staffAssignmentEntity.StaffGroup.StaffGroupTypeId);
            }
            else
            {
                // A group id of zero or below turns the assignment into one to no staff group. The
                // staff group type already on the entity is left unchanged in this branch.
                staffAssignmentEntity.StaffGroup = null;
            }

            // A null result means the core rejected the update, for example because of a conflict
            // with other assignments, and is answered with 400 below.
            StaffGroupStaffAssignmentDto result = await staffGroupCore.UpdateStaffGroupAssignmentAsync(staffAssignmentEntity, cancellationToken);

            if (result != null)
            {
                return GetStaffGroupStaffAssignmentBindingModel.Parse(result);
            }
            else
            {
                throw new HttpResponseException(HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Deletes the staff group assignment. Throws a 404 if there is no assignment with the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        /// <exception cref="HttpResponseException"></exception>
        [RouteAttribute("{id}")]
        [VerifyFeature(FeatureTypeWebApi.NEW_MANDATORY)]
        public async Task<GetStaffGroupStaffAssignmentBindingModel> DeleteStaffGroupAssignmentAsync([AccessResource(ResourceType.STAFF_GROUP_ASSIGNMENT_AND_STAFF_GROUPS_FROM_STAFF_DELETABLE_FOR_CURRENT_STAFF)] long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            var staffAssignment = await this.staffGroupCore.DeleteStaffGroupAssignmentAsync(id, cancellationToken);
            // A null result from the core is answered with 404, so deleting an id that has no
            // assignment does not return an empty body.
            return (staffAssignment != null) ? GetStaffGroupStaffAssignmentBindingModel.Parse(staffAssignment) : throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        /// <summary>
        /// Gets all current staff group assignments of the given staff.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [RouteAttribute("staff/{id}/current-assignments")]
        [VerifyFeature(FeatureTypeWebApi.NEW_MANDATORY_OR_OPTIONAL)]
        public IList<GetStaffGroupStaffAssignmentBindingModel> GetAllCurrentExplicitStaffGroupAssignmentsOfStaff([AccessResource(ResourceType.Staff)] long id)
        {
            // Only current explicit assignments are returned here; the history endpoint below
            // returns all of them.
            var staffGroupAssignments = staffGroupCore.GetAllCurrentExplicitStaffGroupAssignmentsOfStaff(id);
            return GenerateStaffGroupAssignmentBindingModel(staffGroupAssignments);
        }

        /// <summary>
        /// Gets all staff group assignments of the given staff. Includes the history.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [RouteAttribute("staff/{id}/group-assignments")]
        [VerifyFeature(FeatureTypeWebApi.NEW_MANDATORY_OR_OPTIONAL)]
        public IList<GetStaffGroupStaffAssignmentBindingModel> GetAllExplicitStaffGroupAssignmentsOfStaff([AccessResource(ResourceType.Staff)] long id)
        {
            var staffGroupAssignments = staffGroupCore.GetAllExplicitStaffGroupAssignmentsOfStaff(id);
            return GenerateStaffGroupAssignmentBindingModel(staffGroupAssignments);
        }

        /// <summary>
        /// Posts an assignment of the given StaffGroup to the staff of the given staffId and removes any overlapping assignments. Throws a 400 if the assignment is not possible.
        /// </summary>
        /// <param name="staffGroupAssignment"></param>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        /// <exception cref="HttpResponseException"></exception>
        [RouteAttribute("staff/{id}/group-assignments")]
        [VerifyFeature(FeatureTypeWebApi.NEW_MANDATORY)]
        public async Task<GetStaffGroupStaffAssignmentBindingModel> PostExplicitStaffGroupAssignmentAsync([FromBody] PostStaffGroupAssignmentBindingModel staffGroupAssignment, [AccessResource(ResourceType.Staff)] long id, CancellationToken cancellationToken = default)
        {
            // The date frame is built from the start date alone, so the new assignment has no end
            // date. Overlapping assignments are removed by the core, and a null result means the
            // assignment was not possible.
            var result = await staffGroupCore.AssignStaffGroupToStaffAsync(id, staffGroupAssignment.StaffGroupId, new DateFrame(new Date(staffGroupAssignment.Start)), cancellationToken);

            if (result != null)
            {
                return GetStaffGroupStaffAssignmentBindingModel.Parse(result);
            }
            else
            {
                throw new HttpResponseException(HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Creates an assignment to no staff group for the staff of the given staffId and removes all overlapping assignment to any staff groups of the given staff group type hierarchy.
        /// If there is an open assignment to a staff group <= the given start date, it will be terminated at end of day of the given removement start date.
        /// Throws a 400 if the removement is not possible.
        /// </summary>
        /// <param name="removementFromStaffGroups"></param>
        /// <param name="staffId"></param>
        /// <param name="hierarchyId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [RouteAttribute("staff/{staffId}/type-hierarchy/{hierarchyId}/no-assignment")]
        [VerifyFeature(FeatureTypeWebApi.NEW_MANDATORY)]
        public async Task PostRemovementFromStaffGroupTypeHierarchyForStaffAsync([FromBody] PostRemovementFromStaffGroupsBindingModel removementFromStaffGroups, [AccessResource(ResourceType.Staff)] long staffId, long hierarchyId, CancellationToken cancellationToken = default)
        {
            // Only the staff id is checked by the access attribute; the hierarchy id is passed on
            // as given. The posted start becomes a whole day, and the core ends any open
            // assignment in the hierarchy at the end of that day.
            await this.staffGroupCore.RemoveStaffFromStaffGroupTypeHierarchyAsync(staffId, hierarchyId, new Date(removementFromStaffGroups.Start), cancellationToken);
        }

        /// <summary>
        /// Creates an assignment to no staff group for the staff of the given staffId and removes all overlapping assignment to any staff groups of the given staff group type.
        /// If there is an open assignment to a staff group <= the given start date, it will be terminated at end of day of the given removement start date.
        /// Throws a 400 if the removement is not possible.
        /// </summary>
        /// <param name="removementFromStaffGroups"></param>
        /// <param name="staffId"></param>
        /// <param name="groupTypeId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [RouteAttribute("staff/{staffId}/group-type/{groupTypeId}/no-assignment")]
        [VerifyFeature(FeatureTypeWebApi.NEW_MANDATORY)]
        public async Task PostRemovementFromStaffGroupTypeForStaffAsync([FromBody] PostRemovementFromStaffGroupsBindingModel removementFromStaffGroups, [AccessResource(ResourceType.Staff)] long staffId, long groupTypeId, CancellationToken cancellationToken = default)
        {
            // Only the staff id is checked by the access attribute; the group type id is passed on
            // as given. The posted start becomes a whole day, and the core ends any open
            // assignment of that type at the end of that day.
            await this.staffGroupCore.RemoveStaffFromStaffGroupTypeAsync(staffId, groupTypeId, new Date(removementFromStaffGroups.Start), cancellationToken);
        }

        /// <summary>
        /// Gets all staff group assignments of the given staffId and group hierarchyId.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="groupTypeHierarchyId"></param>
        /// <returns></returns>
        [RouteAttribute("staff/{id}/hierarchy/{groupTypeHierarchyId}/group-assignments")]
        [VerifyFeature(FeatureTypeWebApi.NEW_MANDATORY_OR_OPTIONAL)]
        public IList<GetExplicitStaffGroupAssignmentBindingModel> GetAllExplicitStaffGroupAssignmentsOfStaffAndHierarchy([AccessResource(ResourceType.Staff)] long id, long groupTypeHierarchyId)
        {
            // The hierarchy endpoint returns the explicit binding model, while the group type
            // endpoint below returns only the minimal one.
            var staffGroupAssignments = staffGroupCore.GetAllExplicitStaffGroupAssignmentsOfStaffInHierarchy(id, groupTypeHierarchyId);
            return GenerateExplicitStaffGroupAssignmentBindingModels(staffGroupAssignments);
        }

        /// <summary>
        /// Gets all staff group assignments of the given staffId and group type.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="groupTypeId"></param>
        /// <returns></returns>
        [RouteAttribute("staff/{id}/group-type/{groupTypeId}/group-assignments")]
        [VerifyFeature(FeatureTypeWebApi.NEW_MANDATORY_OR_OPTIONAL)]
        public IList<GetMinimalStaffGroupAssignmentBindingModel> GetAllExplicitStaffGroupAssignmentsOfStaffAndGroupType([AccessResource(ResourceType.Staff)] long id, long groupTypeId)
        {
            var staffGroupAssignments = staffGroupCore.GetAllExplicitStaffGroupAssignmentsOfStaffInGroupType(id, groupTypeId);
            return GenerateMinimalStaffGroupAssignmentBindingModels(staffGroupAssignments);
        }

        /// <summary>
        /// An empty input gives an empty list. The list is materialised here so that the
        /// enumeration from the core runs only once, before the response is serialised.
        /// </summary>
        IList<GetStaffGroupStaffAssignmentBindingModel> GenerateStaffGroupAssignmentBindingModel(IEnumerable<StaffGroupStaffAssignmentDto> staffGroupAssignmentsToParse)
        {
            return staffGroupAssignmentsToParse.Select(GetStaffGroupStaffAssignmentBindingModel.Parse).ToList();
        }

        IList<GetExplicitStaffGroupAssignmentBindingModel> GenerateExplicitStaffGroupAssignmentBindingModels(IEnumerable<StaffGroupStaffAssignmentDto> staffGroupAssignmentsToParse)
        {
            return staffGroupAssignmentsToParse.Select(GetExplicitStaffGroupAssignmentBindingModel.Parse).ToList();
        }

        static IList<GetMinimalStaffGroupAssignmentBindingModel> GenerateMinimalStaffGroupAssignmentBindingModels(IEnumerable<StaffGroupStaffAssignmentDto> staffGroupAssignmentsToParse)
        {
            // Only id, group and first date are passed on, so the end date of each assignment is
            // not part of this response. Because the group may be null for an assignment to no
            // group, the minimal model has to accept a null group.
            return staffGroupAssignmentsToParse.Select(assignment => GetMinimalStaffGroupAssignmentBindingModel.Parse(assignment.Id, assignment.StaffGroup, assignment.DateFrame.FirstDate)).ToList();
        }
    }
}
