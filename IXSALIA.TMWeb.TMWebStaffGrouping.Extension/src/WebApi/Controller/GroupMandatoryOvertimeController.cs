using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.ObjectManipulability;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Controllers.Utils;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.GroupMandatoryOvertime;

using Itenso.TimePeriod;

using static IXSALIA.Library.Utils.Common.CheckUtils;
using static IXSALIA.Library.Utils.Common.IEnumerableExtensions;
using static IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year.Eq3YearUtils;
using static IXSALIA.TMWeb.TMWebApi.Controllers.Utils.HttpUtils;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.Controller
{
    /// <summary>
    /// Controller for group mandatory overtime.
    /// </summary>
    [RoutePrefix("api/group-mandatory-overtime")]
    public class GroupMandatoryOvertimeController : TMWebBaseController
    {
        /// <summary>
        /// The controller holds no state of its own. All loading, validation and persistence happen
        /// in this core service.
        /// </summary>
        private readonly IGroupMandatoryOvertimeCore groupMandatoryOvertimeCore;


        /// <summary>
        /// The core is supplied by the dependency container (Unity), and each request gets its own
        /// controller instance.
        /// </summary>
        public GroupMandatoryOvertimeController(IGroupMandatoryOvertimeCore groupMandatoryOvertimeCore)
        {
            this.groupMandatoryOvertimeCore = groupMandatoryOvertimeCore;
        }


        /// <summary>
        /// Gets information about a GroupMandatoryOvertime by it's id.
        /// </summary>
        /// <param name="id">The id of the overtime.</param>
        /// <exception cref="HttpResponseException">If there is no overtime with the specified id.</exception>
        /// <exception cref="SessionException">If there is no valid session given.</exception>
        /// <exception cref="TMWebDataException">If the object could not be loaded.</exception>
        /// <returns>The binding model.</returns>
        [HttpGet]
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.VIEW_MANDATORY_OVERTIME)]
        public GetGroupMandatoryOvertimeBindingModel GetSingle([FromUri(Name = nameof(id)), AccessResource(ResourceType.STAFF_GROUP_MANDATORY_OVERTIME)] long id)
        {
            // GetSingle does no not-found check of its own. A missing id is reported by the core,
            // and a null result would be rejected in GenerateBindingModel.
            GroupMandatoryOvertimeDto groupMandatoryOvertimeDto = groupMandatoryOvertimeCore.GetMandatoryOvertime(id);

            // The single DTO goes through the shared helper so the null check and the mapping are
            // the same for every endpoint.
            return GenerateBindingModel(groupMandatoryOvertimeDto);
        }

        /// <summary>
        /// Gets GroupMandatoryOvertimes for each group for the given year.
        /// </summary>
        /// <param name="year">The year to get the GroupMandatoryOvertimes for.</param>
        /// <exception cref="SessionException">If there is no valid session given.</exception>
        /// <exception cref="ValidationException">If the entered business-information are invalid.</exception>
        /// <returns>The enumerable of binding models.</returns>
        [HttpGet]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.VIEW_MANDATORY_OVERTIME)]
        public IEnumerable<GetGroupMandatoryOvertimeBindingModel> GetForAllGroupsForYear(int year)
        {
            // All GET actions share the empty route and differ only by their query parameters
            // (staffGroupId, year, month, day). Web API picks the action whose parameters match
            // the query, so renaming or adding a parameter changes which request reaches which
            // action.
            IEnumerable<GroupMandatoryOvertimeDto> overtimes = groupMandatoryOvertimeCore.GetMandatoryOvertimes(year.ToYear());

            return GenerateBindingModels(overtimes);
        }

        /// <summary>
        /// Gets GroupMandatoryOvertimes for each group for the given year and month in this year.
        /// </summary>
        /// <param name="year">The year of the calendar month to get the mandatory overtimes for.</param>
        /// <param name="month">The month of the year to get the mandatory overtimes for.</param>
        /// <exception cref="SessionException">If there is no valid session given.</exception>
        /// <exception cref="ValidationException">If the entered business-information are invalid.</exception>
        /// <returns>The enumerable of binding models.</returns>
        [HttpGet]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.VIEW_MANDATORY_OVERTIME)]
        public IEnumerable<GetGroupMandatoryOvertimeBindingModel> GetForAllGroupsForCalenderMonth(int year, YearMonth month)
        {
            // The month is passed together with the year because a YearMonth alone does not name a
            // calendar month in a particular year.
            IEnumerable<GroupMandatoryOvertimeDto> overtimes = groupMandatoryOvertimeCore.GetMandatoryOvertimes(year.ToYear(), month);

            return GenerateBindingModels(overtimes);
        }

        /// <summary>
        /// Gets GroupMandatoryOvertimes for each group for the given year, month in this year and day of the month.
        /// </summary>
        /// <param name="year">The year of the calendar month of the date to get the mandatory overtimes for.</param>
        /// <param name="month">The calendar month of the date to get the mandatory overtimes for.</param>
        /// <param name="day">The day of the month and in the given calendar month to get the mandatory overtimes for.</param>
        /// <exception cref="SessionException">If there is no valid session given.</exception>
        /// <exception cref="ValidationException">If the entered business-information are invalid.</exception>
        /// <returns>The enumerable of binding models.</returns>
        [HttpGet]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.VIEW_MANDATORY_OVERTIME)]
        public IEnumerable<GetGroupMandatoryOvertimeBindingModel> GetForAllGroupsForDate(int year, YearMonth month, int day)
        {
            // The three query values are turned into one Date here, so the core receives a single
            // calendar day and never the separate parts. Whether a day is valid for the month is
            // decided by HttpUtils.CreateDate.
            Date date = HttpUtils.CreateDate(year, month, day);
            IEnumerable<GroupMandatoryOvertimeDto> overtimes = groupMandatoryOvertimeCore.GetMandatoryOvertimes(date);

            return GenerateBindingModels(overtimes);
        }

        /// <summary>
        /// Gets GroupMandatoryOvertimes for the given group for the given year.
        /// </summary>
        /// <param name="staffGroupId">The id of the group to get the GroupMandatoryOvertimes for.</param>
        /// <param name="year">The year to get the GroupMandatoryOvertimes for.</param>
        /// <exception cref="SessionException">If there is no valid session given.</exception>
        /// <exception cref="ValidationException">If the entered business-information are invalid.</exception>
        /// <returns>The enumerable of binding models.</returns>
        [HttpGet]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.VIEW_MANDATORY_OVERTIME)]
        public IEnumerable<GetGroupMandatoryOvertimeBindingModel> GetForSingleGroupForYear([AccessResource(ResourceType.StaffGroup)] long staffGroupId, int year)
        {
            // The AccessResource attribute on staffGroupId checks access to the staff group before
            // this call. The core is then asked only for that group's entries, while the
            // all-groups actions carry no group check.
            IEnumerable<GroupMandatoryOvertimeDto> overtimes = groupMandatoryOvertimeCore.GetMandatoryOvertimes(staffGroupId, year.ToYear());

            return GenerateBindingModels(overtimes);
        }

        /// <summary>
        /// Gets GroupMandatoryOvertimes for the given group for the given year and month in this year.
        /// </summary>
        /// <param name="staffGroupId">The id of the group to get the GroupMandatoryOvertimes for.</param>
        /// <param name="year">The year of the calendar month to get the mandatory overtimes for.</param>
        /// <param name="month">The month of the year to get the mandatory overtimes for.</param>
        /// <exception cref="SessionException">If there is no valid session given.</exception>
        /// <exception cref="ValidationException">If the entered business-information are invalid.</exception>
        /// <returns>The enumerable of binding models.</returns>
        [HttpGet]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.VIEW_MANDATORY_OVERTIME)]
        public IEnumerable<GetGroupMandatoryOvertimeBindingModel> GetForSingleGroupForCalenderMonth([AccessResource(ResourceType.StaffGroup)] long staffGroupId,
                                                                                                     int year, YearMonth month)
        {
            // Same as the yearly query for one group, narrowed to one calendar month of that year.
            IEnumerable<GroupMandatoryOvertimeDto> overtimes = groupMandatoryOvertimeCore.GetMandatoryOvertimes(staffGroupId, year.ToYear(), month);

            return GenerateBindingModels(overtimes);
        }

        /// <summary>
        /// Gets GroupMandatoryOvertimes fot the given group for the given year, month in this year and day of the month.
        /// </summary>
        /// <param name="staffGroupId">The id of the group to get the GroupMandatoryOvertimes for.</param>
        /// <param name="year">The year of the calendar month of the date to get the mandatory overtimes for.</param>
        /// <param name="month">The calendar month of the date to get the mandatory overtimes for.</param>
        /// <param name="day">The day of the month and in the given calendar month to get the mandatory overtimes for.</param>
        /// <exception cref="SessionException">If there is no valid session given.</exception>
        /// <exception cref="ValidationException">If the entered business-information are invalid.</exception>
        /// <returns>The enumerable of binding models.</returns>
        [HttpGet]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.VIEW_MANDATORY_OVERTIME)]
        public IEnumerable<GetGroupMandatoryOvertimeBindingModel> GetForSingleGroupForDate([AccessResource(ResourceType.StaffGroup)] long staffGroupId,
                                                                                            int year, YearMonth month,
                                                                                            int day)
        {
            // The day is built the same way as in GetForAllGroupsForDate, so both date endpoints
            // accept the same inputs.
            Date date = HttpUtils.CreateDate(year, month, day);
            IEnumerable<GroupMandatoryOvertimeDto> overtimes = groupMandatoryOvertimeCore.GetMandatoryOvertimes(staffGroupId, date);

            return GenerateBindingModels(overtimes);
        }

        /// <summary>
        /// Create a group mandatory overtime.
        /// </summary>
        /// <param name="mandatoryOvertimeToCreate">The data used to create the GroupMandatoryOvertime. A valid session must be given and the body can not be null,
        /// all needed data and relations must be given to create a GroupMandatoryOvertime. Given data in the body will be ignored.</param>
        /// <param name="cancellationToken">This param is used to cancel the task.</param>
        /// <returns>The binding model.</returns>
        [HttpPost]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.EDIT_MANDATORY_OVERTIME)]
        public async Task<GetGroupMandatoryOvertimeBindingModel> CreateMandatoryOvertimeAsync([FromBody, AccessResource]CreateGroupMandatoryOvertimeBindingModel mandatoryOvertimeToCreate,
                                                                                              CancellationToken cancellationToken = default)
        {
            // check if body is null
            CheckUtilsForAspNet.EnsureNotNull(mandatoryOvertimeToCreate);

            // The binding model is converted before the core is called, so the core works only
            // with DTOs and never sees web types.
            CreateGroupMandatoryOvertimeDto mandatoryOvertimeToCreateDto = mandatoryOvertimeToCreate.ToCreateGroupMandatoryOvertimeDto();
            // The cancellation token is passed on so an aborted request can stop the create in the
            // core.
            GroupMandatoryOvertimeDto createdMandatoryOvertimeDto = await groupMandatoryOvertimeCore.CreateMandatoryOvertimeAsync(mandatoryOvertimeToCreateDto, cancellationToken);

            // The response is built from the DTO returned by the core, not from the request body,
            // so the client gets the stored state.
            return GenerateBindingModel(createdMandatoryOvertimeDto);
        }

        /// <summary>
        /// Edits a group mandatory overtime.
        /// </summary>
        /// <param name="id">The id of the group mandatory overtime that should be edited.</param>
        /// <param name="mandatoryOvertimeToEdit">The data used to edit the group mandatory overtime. A valid session must be given and the body can not be null,
        /// all needed data and relations must be given to create a GroupMandatoryOvertime. Given data in the body will be ignored.</param>
        /// <param name="cancellationToken">This param is used to cancel the task.</param>
        /// <returns>The edited group mandatory overtime.</returns>
        [HttpPut]
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.EDIT_MANDATORY_OVERTIME)]
        public async Task<GetGroupMandatoryOvertimeBindingModel> EditMandatoryOvertimeAsync([FromUri(Name = nameof(id)), AccessResource(ResourceType.STAFF_GROUP_MANDATORY_OVERTIME)] long id,
                                                                                            [FromBody, AccessResource]EditGroupMandatoryOvertimeBindingModel mandatoryOvertimeToEdit, CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(mandatoryOvertimeToEdit); // check if body is null

            // The id from the route is put into the DTO. The route therefore decides which entry
            // is edited, and it is the id that the AccessResource check on the route parameter has
            // already approved.
            EditGroupMandatoryOvertimeDto mandatoryOvertimeToEditDto = mandatoryOvertimeToEdit.ToEditGroupMandatoryOvertimeDto(id);
            // The core returns the entry after the edit, and the response is built from that
            // result, not from the request body.
            GroupMandatoryOvertimeDto editedMandatoryOvertimeDto = await groupMandatoryOvertimeCore.EditMandatoryOvertimeAsync(mandatoryOvertimeToEditDto, cancellationToken);

            return GenerateBindingModel(editedMandatoryOvertimeDto);
        }

        /// <summary>
        /// Deletes a group mandatory overtime.
        /// </summary>
        /// <param name="id">The id of the group mandatory overtime that should be deleted.</param>
        /// <param name="cancellationToken">This param is used to cancel the task.</param>
        /// <returns>The deleted group mandatory overtime.</returns>
        [HttpDelete]
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.EDIT_MANDATORY_OVERTIME)]
        public async Task<GetGroupMandatoryOvertimeBindingModel> DeleteMandatoryOvertimeAsync([FromUri(Name = nameof(id)), AccessResource(ResourceType.STAFF_GROUP_MANDATORY_OVERTIME)] long id,
                                                                                              CancellationToken cancellationToken = default)
        {
            // The deleted entry is returned so the client can show or undo what was removed. The
            // binding model is built from the DTO the core returns after deletion.
            GroupMandatoryOvertimeDto deletedMandatoryOvertimeDto = await groupMandatoryOvertimeCore.DeleteMandatoryOvertimeAsync(id, cancellationToken);

            return GenerateBindingModel(deletedMandatoryOvertimeDto);
        }

        /// <summary>
        /// Gets if a group mandatory overtime with <paramref name="id"/> is editable and the reasons why it can not be edited.
        /// </summary>
        /// <param name="id">The id of the group mandatory overtime.</param>
        /// <param name="cancellationToken">This param is used to cancel the task.</param>
        /// <returns>If it is editable and the reasons why it is not editable.</returns>
        [HttpPost]
        [Route("{id}/check-is-editable")]
        [VerifyFeature(FeatureTypeWebApi.VIEW_MANDATORY_OVERTIME)]
        public async Task<ObjectManipulabilityBindingModel> GetMandatoryOvertimeEditabilityWithReasonsAsync([FromUri(Name = nameof(id)), AccessResource(ResourceType.STAFF_GROUP_MANDATORY_OVERTIME)] long id,
                                                                                                            CancellationToken cancellationToken = default)
        {
            // This only reports whether the entry can be edited and does not change it, so it
            // needs the VIEW feature and not the EDIT feature. The core's result, including the
            // reasons, is wrapped unchanged into the binding model.
            return new ObjectManipulabilityBindingModel(await groupMandatoryOvertimeCore.GetMandatoryOvertimeEditabilityWithReasonsAsync(id, cancellationToken));
        }

        /// <summary>
        /// Gets if a group mandatory overtime with <paramref name="id"/> is removable and the reasons why it can not be removed.
        /// </summary>
        /// <param name="id">The id of the group mandatory overtime.</param>
        /// <param name="cancellationToken">This param is used to cancel the task.</param>
        /// <returns>If it is removable and the reasons why it is not removable.</returns>
        [HttpPost]
        [Route("{id}/check-is-deletable")]
        [VerifyFeature(FeatureTypeWebApi.VIEW_MANDATORY_OVERTIME)]
        public async Task<ObjectManipulabilityBindingModel> GetMandatoryOvertimeRemovabilityWithReasonsAsync([FromUri, AccessResource(ResourceType.STAFF_GROUP_MANDATORY_OVERTIME)] long id,
                                                                                                             CancellationToken cancellationToken = default)
        {
            // This is the removal counterpart of the editability check. It also needs only the
            // VIEW feature and leaves the entry unchanged.
            return new ObjectManipulabilityBindingModel(await groupMandatoryOvertimeCore.GetMandatoryOvertimeRemovabilityWithReasonsAsync(id, cancellationToken));
        }

        /// <summary>
        /// This helper is used by every endpoint that returns one entry: read, create, edit and
        /// delete.
        /// </summary>
        private GetGroupMandatoryOvertimeBindingModel GenerateBindingModel(GroupMandatoryOvertimeDto dto)
        {
            // check if needed params are null
            CheckUtils.EnsureNotNull(dto);

            // The single entry goes through the same mapping as the list endpoints, so single and
            // list responses are always built the same way. Wrapping one DTO gives one element, so
            // Single() only has one item to return.
            return GenerateBindingModels(dto.ToEnumerable()).Single();
        }

        /// <summary>
        /// This helper is used by every list endpoint. A null sequence is rejected before Select is
        /// called.
        /// </summary>
        private IEnumerable<GetGroupMandatoryOvertimeBindingModel> GenerateBindingModels(IEnumerable<GroupMandatoryOvertimeDto> dtos)
        {
            // check if needed params are null
            CheckUtils.EnsureNotNull(dtos);

            // ToList() runs the mapping here, inside the action. Without it, Select would stay
            // deferred and a failure in the mapping or in a lazy source from the core would only
            // show up while the response is being serialized. An empty input gives an empty list,
            // not null.
            return dtos.Select(dto => new GetGroupMandatoryOvertimeBindingModel(dto)).ToList();
        }
    }
}
