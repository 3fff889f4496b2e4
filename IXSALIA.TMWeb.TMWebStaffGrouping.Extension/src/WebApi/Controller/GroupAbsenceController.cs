#region Using directives

using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.ObjectManipulability;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.ModelBinding.Binders;

#endregion Using directives

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.Controller
{
    /// <summary>
    /// All group-absence endpoints require an authenticated caller; most also check a feature and
    /// access to the staff group or absence.
    /// </summary>
    [Authorize]
    [RoutePrefix("api/group-absences")]
    public class GroupAbsenceController : TMWebBaseController
    {
        public GroupAbsenceController(IGroupAbsenceCore absenceCore,
            ICurrentContextForChangeHistory currentContextForChangeHistory)
        {
            this.groupAbsenceCore = absenceCore;
            this.currentContextForChangeHistory = currentContextForChangeHistory;
        }

        #region public methods

        /// <summary>
        ///     Get all time of absence for a given year and month.
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of <see cref="GetGroupAbsenceBindingModel" />.</returns>
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_GetAll)]
        public async Task<IEnumerable<GetGroupAbsenceBindingModel>> GetAllAbsencesInMonth(
            [Required] int year,
            [Required] [EnumDataType(typeof(YearMonth))]
            YearMonth month,
            CancellationToken cancellationToken = default)
        {
            // The enum value is passed as its integer month number, so YearMonth must keep
            // matching calendar months.
            var absences =
                await groupAbsenceCore.GetAllAbsencesInMonthAsync(year, (int) month, cancellationToken);

            return GenerateGetGroupAbsenceBindingModel(absences);
        }

        /// <summary>
        ///     Get all time of absence at a given day.
        /// </summary>
        /// <param name="day"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of <see cref="GetGroupAbsenceBindingModel" />.</returns>
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_GetAll)]
        public async Task<IEnumerable<GetGroupAbsenceBindingModel>> GetAllAbsencesAtDayAsync(
            [FromUri(Name = "day")] DateTime day,
            CancellationToken cancellationToken = default)
        {
            // The incoming DateTime is reduced to a Date, so any time-of-day part of the query is
            // ignored.
            IEnumerable<GroupAbsenceDto> absences =
                await groupAbsenceCore.GetAllAbsencesAtDayAsync(new Date(day), cancellationToken);

            return GenerateGetGroupAbsenceBindingModel(absences);
        }

        /// <summary>
        ///     Get a time of absence.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="GetGroupAbsenceBindingModel" />.</returns>
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_GetAll)]
        public async Task<GetGroupAbsenceBindingModel>
            GetAbsenceAsync([AccessResource(ResourceType.StaffGroupAbsence)] long id,
                CancellationToken cancellationToken = default) =>
            new GetGroupAbsenceBindingModel(await groupAbsenceCore.GetAbsenceAsync(id, cancellationToken));

        /// <summary>
        ///     Get all absences of a given staff group in a given date range.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="last"></param>
        /// <param name="staffGroupId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of <see cref="GetGroupAbsenceBindingModel" />.</returns>
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_GetAll)]
        public async Task<IEnumerable<GetGroupAbsenceBindingModel>> GetAbsencesOfStaffGroupBetweenDaysAsync(
            [Required] [FromUri] DateTime first,
            [Required] [FromUri] DateTime last,
            [Required] [FromUri] [AccessResource(ResourceType.StaffGroup)]
            long staffGroupId, CancellationToken cancellationToken = default)
        {
            // Both bounds are reduced to Date values; whether the range includes the last day is
            // decided by the core.
            var absences =
                await groupAbsenceCore.GetAbsencesBetweenDaysAsync(new Date(first), new Date(last),
                    staffGroupId, cancellationToken);

            return GenerateGetGroupAbsenceBindingModel(absences);
        }

        /// <summary>
        ///     Get all time of absence of a specific staff group at a given day.
        /// </summary>
        /// <param name="staffGroupId"></param>
        /// <param name="day"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of <see cref="GetGroupAbsenceBindingModel" />.</returns>
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_GetAll)]
        public async Task<IEnumerable<GetGroupAbsenceBindingModel>> GetAbsencesOfStaffGroupAtDayAsync(
            [Required] [FromUri] [AccessResource(ResourceType.StaffGroup)]
            long staffGroupId, [Required] [FromUri] DateTime day,
            CancellationToken cancellationToken = default)
        {
            IEnumerable<GroupAbsenceDto> absences =
                await
                    groupAbsenceCore.GetAbsencesOfStaffGroupAtDayAsync(staffGroupId, new Date(day),
                        cancellationToken);

            return GenerateGetGroupAbsenceBindingModel(absences);
        }

        /// <summary>
        ///     Get all time of absence of a specific staff group for a given year and month.
        /// </summary>
        /// <param name="staffGroupId"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of <see cref="GetGroupAbsenceBindingModel" />.</returns>
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_GetAll)]
        public async Task<IEnumerable<GetGroupAbsenceBindingModel>>
            GetAbsencesOfStaffGroupInMonthAsync(
                [Required] [FromUri] [AccessResource(ResourceType.StaffGroup)]
                long staffGroupId, [Required] int year,
                [Required] [EnumDataType(typeof(YearMonth))]
                YearMonth month, CancellationToken cancellationToken = default)
        {
            var absences =
                await
                    groupAbsenceCore.GetAbsencesOfStaffGroupInMonthAsync(staffGroupId, year, (int) month,
                        cancellationToken);

            return GenerateGetGroupAbsenceBindingModel(absences);
        }

        /// <summary>
        ///     Creates a new standard absence.
        /// </summary>
        /// <param name="absenceAsBindingModel"></param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="GetGroupAbsenceBindingModel" />.</returns>
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_Create)]
        public async Task<GetGroupAbsenceBindingModel> PostAbsenceAsync(
            [FromBody] [AccessResource]
            PostGroupAbsenceBindingModel absenceAsBindingModel, CancellationToken cancellationToken = default)
        {
            // Creation is recorded in the change history too, but without a reason; this must
            // precede the core call.
            currentContextForChangeHistory.CurrentChangeContext =
                ChangeContextUtils.GenerateCurrentChangeContextDto(this);

            return new GetGroupAbsenceBindingModel(await
                groupAbsenceCore.CreateAbsenceAsync(
                    absenceAsBindingModel
                        .ToDto(), cancellationToken));
        }

        /// <summary>
        ///     Creates a new absence with default values.
        /// </summary>
        /// <param name="absenceAsBindingModel"></param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="GetGroupAbsenceBindingModel" />.</returns>
        [Route("default")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_Create)]
        public async Task<GetGroupAbsenceBindingModel> PostAbsenceWithDefaultValuesAsync(
            [FromBody] [AccessResource]
            PostMinimumGroupAbsenceBindingModel absenceAsBindingModel, CancellationToken cancellationToken = default)
        {
            // Same ordering as the standard create: the change context is set first, then the
            // absence is created from the minimal fields.
            currentContextForChangeHistory.CurrentChangeContext =
                ChangeContextUtils.GenerateCurrentChangeContextDto(this);

            // Only group, cause and first and last day are taken from the body; the core fills in
            // the remaining values.
            return new GetGroupAbsenceBindingModel(await
                groupAbsenceCore.CreateAbsenceWithDefaultValuesAsync(absenceAsBindingModel
                    .StaffGroupId, absenceAsBindingModel.AbsenceCauseId, new Date(absenceAsBindingModel
                    .FirstDayOfAbsence), new Date(absenceAsBindingModel.LastDayOfAbsence), cancellationToken));
        }

        /// <summary>
        ///     Edits an absence.
        /// </summary>
        /// <remarks>
        ///     Editing an absence means that the editor of an absence can change the exact given absence (e.g. change number of
        ///     minutes, absence cause, ...).
        ///     Have a look at the parameters of the method to find out, which reasons should be given.
        /// </remarks>
        /// <param name="id"></param>
        /// <param name="absenceAsBindingModel"></param>
        /// <param name="reason">Reason of editation.</param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="GetGroupAbsenceBindingModel" />.</returns>
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_Create)]
        public async Task<GetGroupAbsenceBindingModel> PutEditAbsenceWithReasonAsync(
            [FromUri] [Required] [AccessResource(ResourceType.StaffGroupAbsence)]
            long id,
            [FromBody] PutGroupAbsenceBindingModel absenceAsBindingModel,
            [FromUri(Name = "reason", BinderType = typeof(TypeConverterModelBinder))]
            string reason = null, CancellationToken cancellationToken = default)
        {
            // A missing body is rejected here, before the id comparison would dereference it.
            CheckUtilsForAspNet.EnsureNotNull(absenceAsBindingModel);

            // The id in the route must match the id in the body, otherwise the request is rejected
            // with 400 before any change context is set or the absence is touched.
            if (id != absenceAsBindingModel.Id)
            {
                throw new HttpResponseException(System.Net.HttpStatusCode.BadRequest);
            }

            // The change context, including the optional reason, must be set before the core call
            // so the change history records who edited and why.
            currentContextForChangeHistory.CurrentChangeContext =
                ChangeContextUtils.GenerateCurrentChangeContextDto(this, reason);

            return new GetGroupAbsenceBindingModel(await
                groupAbsenceCore.EditAbsenceAsync(
                    absenceAsBindingModel
                        .ToDto(), cancellationToken));
        }

        /// <summary>
        ///     Deletes an absence.
        /// </summary>
        /// <remarks>
        ///     Have a look at the parameters of the method to find out, which reasons should be given.
        /// </remarks>
        /// <param name="id"></param>
        /// <param name="reason">Reasons of the deletion.</param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="GetGroupAbsenceBindingModel" />.</returns>
        [Route("{id}")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_Create)]
        public async Task<GetGroupAbsenceBindingModel> DeleteAbsenceAsync(
            [AccessResource(ResourceType.StaffGroupAbsence)]
            long id,
            [FromUri(Name = "reason", BinderType = typeof(TypeConverterModelBinder))]
            string reason = null, CancellationToken cancellationToken = default)
        {
            // The reason is stored in the change context before deletion so the history entry can
            // carry it; a null reason is passed through as given.
            currentContextForChangeHistory.CurrentChangeContext =
                ChangeContextUtils.GenerateCurrentChangeContextDto(this, reason);

            return new GetGroupAbsenceBindingModel(await groupAbsenceCore.DeleteAbsenceAsync(id, cancellationToken));
        }

        /// <summary>
        ///     Checks if a time of absence is editable.
        /// </summary>
        /// <param name="id">The id of the time of absence.</param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="ObjectManipulabilityBindingModel" />.</returns>
        [Route("{id}/check-is-editable")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_GetAll)]
        public async Task<ObjectManipulabilityBindingModel> PostStaffAbsenceEditabilityWithReasonsAsync(
            [FromUri] [Required] [AccessResource(ResourceType.StaffGroupAbsence)] long id, CancellationToken cancellationToken = default) =>
            new ObjectManipulabilityBindingModel(await
                groupAbsenceCore.GetGroupAbsenceEditabilityWithReasonsAsync(id, cancellationToken));

        /// <summary>
        ///     Checks if a time of absence is deletable.
        /// </summary>
        /// <param name="id">The id of the time of absence.</param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="ObjectManipulabilityBindingModel" />.</returns>
        [Route("{id}/check-is-deletable")]
        [VerifyFeature(FeatureTypeWebApi.Absences_StaffGroup_GetAll)]
        public async Task<ObjectManipulabilityBindingModel> PostIsStaffAbsenceDeletableAsync(
            [FromUri] [Required] [AccessResource(ResourceType.StaffGroupAbsence)] long id, CancellationToken cancellationToken = default) =>
            new ObjectManipulabilityBindingModel(await
                groupAbsenceCore.GetGroupAbsenceRemovabilityWithReasonsAsync(id, cancellationToken));

        #endregion public methods

        #region private methods

        /// <summary>
        /// Materialises the DTOs into a list so the result is enumerated once here and not lazily
        /// during serialisation; an empty input gives an empty list.
        /// </summary>
        private static IEnumerable<GetGroupAbsenceBindingModel>
            GenerateGetGroupAbsenceBindingModel(IEnumerable<GroupAbsenceDto> absences)
        {
            var getAbsences = new List<GetGroupAbsenceBindingModel>();

            foreach (GroupAbsenceDto absence in absences)
            {
                var getAbsence = new GetGroupAbsenceBindingModel(absence);
                getAbsences.Add(getAbsence);
            }

            return getAbsences;
        }

        #endregion private methods

        #region private Fields

        private readonly IGroupAbsenceCore groupAbsenceCore;
        private readonly ICurrentContextForChangeHistory currentContextForChangeHistory;

        #endregion private Fields
    }
}
