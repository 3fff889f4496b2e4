/*
 * Adds staff-group endpoints under api/staffs that report which staff groups one staff member, or
 * all staff, currently belongs to. Assignments come from IStaffGroupCore and are turned into
 * binding models. The grouped per-staff endpoint first arranges them by staff-group-type
 * hierarchy, then lists the assignments whose type appears in no hierarchy together with types
 * returned by GetStaffGroupTypesWithoutHierarchy. Types without an assignment are filled in with
 * placeholder assignments that have no group and a DateFrame starting at DateTime.MaxValue's date,
 * so those types still appear in the response.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Features = IXSALIA.TMWeb.TMWebApi.Features;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.Controller
{
    [Authorize]
    [RoutePrefix("api/staffs")]
    public class ExtendedStaffController : TMWebBaseController
    {
        private readonly IStaffGroupCore staffGroupCore;
        private readonly IStaffCore staffCore;

        public ExtendedStaffController(IStaffGroupCore staffGroupCore, IStaffCore staffCore)
        {
            this.staffGroupCore = staffGroupCore;
            this.staffCore = staffCore;
        }

        [VerifyFeature(Features.FeatureTypeWebApi.VIEW_STAFF_GROUPS)]
        [Route("{id}/staff-groups")]
        public async Task<IList<GetStaffGroupAssignmentBindingModel>> GetAllCurrentlyAssignedStaffGroupsOfStaffAsync([AccessResource(ResourceType.Staff)] long id, CancellationToken cancellationToken = default)
        {
            // DateTime.Now is the server's local clock, so near midnight the reference day depends
            // on the server's time zone.
            var staffGroupAssignments = await staffGroupCore.GetAllImplicitStaffGroupAssignmentsOfStaffAsync(id, new Date(DateTime.Now),
                cancellationToken);

            return GenerateStaffGroupAssignmentBindingModels(staffGroupAssignments);
        }

        [VerifyFeature(Features.FeatureTypeWebApi.VIEW_STAFF_GROUPS)]
        [Route("{id}/staff-groups/current")]
        public async Task<GetStaffGroupAssignmentsContainer> GetAllCurrentlyAssignedStaffGroupsOfStaffGroupedByHierachiesAsync([AccessResource(ResourceType.Staff)] long id, CancellationToken
        cancellationToken = default)
        {
            // Here the core chooses the reference date itself; the result is then regrouped by
            // hierarchy rather than returned as a flat list.
            var staffGroupAssignments = await staffGroupCore.GetAllCurrentImplicitStaffGroupAssignmentsOfStaffAsync(id, cancellationToken);

            return await GenerateStaffGroupAssignmentsContainerAsync(staffGroupAssignments, id, cancellationToken);
        }

        [VerifyFeature(Features.FeatureTypeWebApi.VIEW_STAFF_GROUPS)]
        [Route("staff-groups/current")]
        public async Task<IList<GetStaffGroupStaffAssignmentBindingModel>> GetAllCurrentAssignedStaffGroupsAsync(CancellationToken cancellationToken = default)
        {
            IList<StaffGroupStaffAssignmentDto> assignments = await staffGroupCore.GetAllCurrentImplicitStaffGroupAssignmentsAsync(cancellationToken);

            // When there are no assignments the endpoint returns a new empty list instead of
            // projecting the empty result.
            if (assignments.Any())
                return assignments.Select(GetStaffGroupStaffAssignmentBindingModel.Parse).ToList();
            else
                return new List<GetStaffGroupStaffAssignmentBindingModel>();
        }

        /// <summary>
        /// Pairs each assignment with its staff group type from the full type list and with the
        /// start date of its DateFrame. Single throws when a group's StaffGroupTypeId matches no
        /// type or more than one, so every assigned group needs exactly one known type.
        /// </summary>
        private IList<GetStaffGroupAssignmentBindingModel> GenerateStaffGroupAssignmentBindingModels(
            IList<StaffGroupStaffAssignmentDto> staffGroupAssignmentsToParse)
        {
            var allStaffGroupTypes = staffGroupCore.GetStaffGroupTypes();

            return staffGroupAssignmentsToParse.Select(staffGroupStaffAssignmentDto =>
                    GetStaffGroupAssignmentBindingModel.Parse(staffGroupStaffAssignmentDto.StaffGroup,
                            allStaffGroupTypes.Single(t => t.Id == staffGroupStaffAssignmentDto.StaffGroup.StaffGroupTypeId), staffGroupStaffAssignmentDto.DateFrame.FirstDate))
                    .ToList();
        }

        private async Task<GetStaffGroupAssignmentsContainer> GenerateStaffGroupAssignmentsContainerAsync(
            IList<StaffGroupStaffAssignmentDto> staffGroupAssignments,
            long staffId, CancellationToken cancellationToken = default)
        {
            // Hierarchies must be built first: the loop below decides what goes into GroupTypes by
            // inspecting the hierarchy entries, including their placeholders.
            var infos = new GetStaffGroupAssignmentsContainer
            {
                Hierarchies = await GenerateStaffGroupTypeHierarchyAssignmentBindingModelsAsync(staffGroupAssignments, staffId, cancellationToken)
            };

            var assignmentsNotInHierarchies = new List<StaffGroupStaffAssignmentDto>();
            foreach (var assignmentDto in staffGroupAssignments)
            {
                // An assignment is left out of GroupTypes when any hierarchy holds an entry whose
                // StaffGroupType.Id equals the assignment's type id; only the type is compared,
                // not the group or the dates.
                if (!infos.Hierarchies.SelectMany(hierarchy => hierarchy.AssignmentPerStaffGroupType.Where(groupType => assignmentDto.StaffGroupType.Id == groupType.StaffGroupType.Id), (hierarchy, groupType) => hierarchy).Any())
                {
                    assignmentsNotInHierarchies.Add(assignmentDto);
                }
            }

            // Adds placeholders for hierarchy-free types that no remaining assignment covers;
            // AddRange enumerates this lazy query at that point.
            IEnumerable<StaffGroupStaffAssignmentDto> missingStaffGroupTypes = GetAssignmentsForMissingStaffGroupTypesNotInHierarchy(assignmentsNotInHierarchies);

            assignmentsNotInHierarchies.AddRange(missingStaffGroupTypes);

            infos.GroupTypes = GenerateImplicitStaffGroupAssignmentBindingModels(assignmentsNotInHierarchies);

            return infos;
        }

        private async Task<IList<GetStaffGroupTypeHierarchyAssignmentBindingModel>> GenerateStaffGroupTypeHierarchyAssignmentBindingModelsAsync(
            IList<StaffGroupStaffAssignmentDto> staffGroupAssignments, long staffId, CancellationToken cancellationToken = default)
        {
            // Produces one model per hierarchy, each holding a flat list of entries for every type
            // id in that hierarchy.
            IList<StaffGroupTypeHierarchyDto> hierachies = staffGroupCore.GetAllStaffGroupTypeHierachies();

            var hierachyAssignments = new List<GetStaffGroupTypeHierarchyAssignmentBindingModel>();

            foreach (var hierarchyDto in hierachies)
            {
                var hierachyModel = new GetStaffGroupTypeHierarchyAssignmentBindingModel
                {
                    StaffGroupTypeHierarchy = GetStaffGroupTypeHierarchyBindingModel.Parse(hierarchyDto)
                };

                // Fetched again for each hierarchy with the same staffId; the staff is only used
                // to build placeholder entries below.
                StaffDto staff = await staffCore.GetStaffAsync(staffId, cancellationToken);

                var assignmentPerStaffGroupType = new List<GetImplicitStaffGroupAssignmentBindingModel>();

                // Type ids are walked in the hierarchy's own order, so entries keep that order.
                // Example: a hierarchy [3, 5] with assignments only of type 5 yields a placeholder
                // for type 3, followed by every type-5 assignment.
                foreach (long typeId in hierarchyDto.StaffGroupTypeHierarchy)
                {
                    IList<StaffGroupStaffAssignmentDto> assignmentsOfType = staffGroupAssignments.Where(a => a.StaffGroupType.Id == typeId).ToList();
                    if (!assignmentsOfType.Any())
                    {
                        // Placeholder with no staff group and a DateFrame from DateTime.MaxValue's
                        // date, so the type is still listed although the staff has no assignment
                        // of it.
                        assignmentsOfType = new[]
                        {
                            new StaffGroupStaffAssignmentDto(staff, null, staffGroupCore.GetStaffGroupType(typeId), new DateFrame(DateTime.MaxValue.ToItensoDate()))
                        }.ToList();
                    }

                    assignmentPerStaffGroupType.AddRange(assignmentsOfType.Select(GetImplicitStaffGroupAssignmentBindingModel.Parse));
                }
                hierachyModel.AssignmentPerStaffGroupType = assignmentPerStaffGroupType;
                hierachyAssignments.Add(hierachyModel);
            }

            return hierachyAssignments;
        }

        private IEnumerable<StaffGroupStaffAssignmentDto> GetAssignmentsForMissingStaffGroupTypesNotInHierarchy(IList<StaffGroupStaffAssignmentDto> assignmentsNotInHierarchies)
        {
            // A type is skipped when any assignment in the list already has its id; placeholders
            // created here carry neither a staff nor a group.
            return staffGroupCore.GetStaffGroupTypesWithoutHierarchy().Where(x => assignmentsNotInHierarchies.All(assignment => assignment.StaffGroupType.Id != x.Id))
                .Select(x => new StaffGroupStaffAssignmentDto(null, null, x, new DateFrame(DateTime.MaxValue.ToItensoDate())));
        }

        private static IList<GetImplicitStaffGroupAssignmentBindingModel> GenerateImplicitStaffGroupAssignmentBindingModels(IEnumerable<StaffGroupStaffAssignmentDto> staffGroupAssignmentsToParse)
        {
            // Converts each assignment, real or placeholder, into the same binding model that the
            // hierarchy entries use.
            return staffGroupAssignmentsToParse.Select(GetImplicitStaffGroupAssignmentBindingModel.Parse).ToList();
        }
    }
}
