/*
 * Exposes the change log of group absences over HTTP: a GET lists the change entries inside a
 * requested time range, and a PUT attaches a reason text to one entry. Both actions only translate
 * between binding models and IChangeHistoryForGroupAbsencesCore, which does the lookup and
 * storage. Each action is gated by its own feature check on top of the controller-wide Authorize
 * attribute.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.ChangeHistory;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Features = IXSALIA.TMWeb.TMWebApi.Features;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.Controller
{
    [Authorize]
    [RoutePrefix("api/change-history/group-absences")]
    public class ChangeHistoryForGroupAbsenceController : TMWebBaseController
    {
        private readonly IChangeHistoryForGroupAbsencesCore changeHistoryForGroupAbsencesCore;

        public ChangeHistoryForGroupAbsenceController(IChangeHistoryForGroupAbsencesCore changeHistoryForGroupAbsencesCore)
        {
            this.changeHistoryForGroupAbsencesCore = changeHistoryForGroupAbsencesCore;
        }

        [Route("")]
        [VerifyFeature(Features.FeatureTypeWebApi.VIEW_STAFF_GROUP_ABSENCE_CHANGELOG)]
        public async Task<IEnumerable<ChangeOfGroupAbsenceBindingModel>> GetChangesOfStaffAbsencesInTimeRangeAsync([Required][FromUri(Name = "from")] DateTime from, [Required][FromUri(Name = "to")] DateTime to, CancellationToken cancellationToken = default)
        {
            // The two required query values become a TimeFrame built with IntervalEdge.Open, so
            // the interval's edges are open; how the edges affect which entries match is decided
            // by the core's range query.
            var interval = new TimeFrame(from, to, IntervalEdge.Open);


            // The Select is not materialized here, so each entry is converted by
            // ChangeOfGroupAbsenceBindingModel.Parse only when the returned sequence is
            // enumerated, typically during response serialization.
            return (await changeHistoryForGroupAbsencesCore.GetChangeEntriesForGroupAbsencesAsync(interval, 0, cancellationToken)).Select(x => ChangeOfGroupAbsenceBindingModel.Parse(x));
        }

        [VerifyFeature(Features.FeatureTypeWebApi.SAVE_REASON_FOR_STAFF_GROUP_ABSENCE_CHANGE)]
        [Route("{changeEntryId}/reason")]
        public async Task<ReasonForChangeBindingModel> PutReasonForChangeOfStaffAbsenceAsync(long changeEntryId, [FromBody][Required]ReasonForChangeBindingModel reason, CancellationToken cancellationToken = default)
        {
            // Only the Reason text of the body is passed to the core; the value the core returns,
            // not the request body, is echoed back wrapped in a new binding model.
            var changedReason = await changeHistoryForGroupAbsencesCore.SetReasonForChangingAsync(changeEntryId, reason.Reason, cancellationToken);

            return new ReasonForChangeBindingModel(changedReason);
        }
    }


}
