/*
 * Exposes shift group assignments over HTTP under api/shift-group-assignments, along with a query
 * for the shift groups a user can pick. Each action checks its body for null, converts binding
 * models to core DTOs, and hands the work to IShiftGroupAssignmentCore. The selectable-groups
 * action uses IShiftGroupCore instead. Results go back wrapped in
 * GetShiftGroupAssignmentBindingModel or GetSelectableShiftGroupBindingModel. The two GET actions
 * need the management read feature and every POST and DELETE needs the manage feature. The
 * controller keeps no state beyond the two injected cores.
 */
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebShift.Extension.Core;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.GroupAssignment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.Controller
{
    [RoutePrefix("api/shift-group-assignments")]
    public class ShiftGroupAssignmentController : TMWebBaseController
    {
        /// <summary>
        /// Handles all assignment reads and writes, while the shift group core is used only to list
        /// selectable groups.
        /// </summary>
        private readonly IShiftGroupAssignmentCore shiftGroupAssignmentCore;
        private readonly IShiftGroupCore shiftGroupCore;

        public ShiftGroupAssignmentController(IShiftGroupAssignmentCore shiftGroupAssignmentCore, IShiftGroupCore shiftGroupCore)
        {
            this.shiftGroupAssignmentCore = shiftGroupAssignmentCore;
            this.shiftGroupCore = shiftGroupCore;
        }

        [Route("")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ALLOW_SHIFT_GROUP_MANAGEMENT_READ)]
        public async Task<IEnumerable<GetShiftGroupAssignmentBindingModel>> GetAssignmentsForShiftScheduleAndStaffAsync([FromUri] long shiftScheduleId, [FromUri, AccessResource(ResourceType.Staff)] long staffId, CancellationToken cancellationToken = default)
        {
            var assignments = await shiftGroupAssignmentCore.GetAllForShiftScheduleAndStaffAsync(shiftScheduleId, staffId, cancellationToken);

            // ToList runs the projection here, so the response is a materialized list rather than
            // a deferred query.
            return assignments.Select(dto => new GetShiftGroupAssignmentBindingModel(dto)).ToList();
        }

        [Route("{id}")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ALLOW_SHIFT_GROUP_MANAGEMENT_READ)]
        public async Task<GetShiftGroupAssignmentBindingModel> GetSingleAssignmentAsync([FromUri] long id, CancellationToken cancellationToken = default)
        {
            var assignmentDto = await shiftGroupAssignmentCore.GetSingleAsync(id, cancellationToken);

            // The id carries no AccessResource attribute, and the core alone decides what happens
            // for an unknown id.
            return new GetShiftGroupAssignmentBindingModel(assignmentDto);
        }

        [Route("")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.ALLOW_SHIFT_GROUP_MANAGEMENT_MANAGE)]
        public async Task<GetShiftGroupAssignmentBindingModel> CreateAssignmentAsync([FromBody, AccessResource] CreateShiftGroupAssignmentBindingModel assignmentToCreate, CancellationToken cancellationToken = default)
        {
            // Rejects a missing body before ToCreateShiftGroupAssignmentDto would be called on
            // null.
            CheckUtilsForAspNet.EnsureNotNull(assignmentToCreate);

            var assignmentToCreateDto = assignmentToCreate.ToCreateShiftGroupAssignmentDto();

            var createdAssignment = await shiftGroupAssignmentCore.CreateAsync(assignmentToCreateDto, cancellationToken);

            return new GetShiftGroupAssignmentBindingModel(createdAssignment);
        }

        [Route("overwrite")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.ALLOW_SHIFT_GROUP_MANAGEMENT_MANAGE)]
        public async Task<GetShiftGroupAssignmentBindingModel> OverwriteAssignmentAsync([FromBody, AccessResource] CreateShiftGroupAssignmentBindingModel assignmentToCreate, CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(assignmentToCreate);

            var assignmentToCreateDto = assignmentToCreate.ToCreateShiftGroupAssignmentDto();

            // Takes the same input as CreateAssignmentAsync, but goes through
            // CreateOrOverwriteAsync, so any difference in handling an existing assignment lies in
            // the core.
            var createdAssignment = await shiftGroupAssignmentCore.CreateOrOverwriteAsync(assignmentToCreateDto, cancellationToken);

            return new GetShiftGroupAssignmentBindingModel(createdAssignment);
        }

        [Route("{id}")]
        [HttpDelete]
        [VerifyFeature(FeatureTypeWebApi.ALLOW_SHIFT_GROUP_MANAGEMENT_MANAGE)]
        public async Task<GetShiftGroupAssignmentBindingModel> DeleteAssignmentAsync([FromUri] long id, CancellationToken cancellationToken = default)
        {
            var deletedAssignment = await shiftGroupAssignmentCore.DeleteSingleAsync(id, cancellationToken);

            // The response describes the assignment as the core returned it after deletion, so the
            // caller still sees what was removed.
            return new GetShiftGroupAssignmentBindingModel(deletedAssignment);
        }

        [Route("assign-for-single-date")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.ALLOW_SHIFT_GROUP_MANAGEMENT_MANAGE)]
        public async Task AssignForSingleDateAsync([FromBody, AccessResource] AssignForSingleDateParametersBindingModel parameters, CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // The request date is converted with ToItensoDate before the call, and IsOverwriting
            // is passed through unchanged, so the action returns no body.
            await shiftGroupAssignmentCore.AssignForSingleDateAsync(parameters.StaffId, parameters.ShiftScheduleId, parameters.ShiftGroupId,
                                                                    parameters.Date.ToItensoDate(), parameters.IsOverwriting, cancellationToken);
        }

        [Route("get-selectable-shift-groups")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.ALLOW_SHIFT_GROUP_MANAGEMENT_MANAGE)]
        public async Task<IEnumerable<GetSelectableShiftGroupBindingModel>> GetSelectableShiftGroupsAsync([FromBody] GetSelectableShiftGroupsParametersBindingModel parameters, CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            var shiftGroups = await shiftGroupCore.GetShiftGroupsAsync(parameters.ShiftScheduleId, cancellationToken);

            // Only groups whose IsCompletelyConfigured is true are offered, so a schedule with no
            // fully configured groups returns an empty list.
            var completelyConfiguredGroups = shiftGroups.Where(x => x.IsCompletelyConfigured).ToList();

            return completelyConfiguredGroups.Select(dto => new GetSelectableShiftGroupBindingModel(dto)).ToList();
        }
    }
}
