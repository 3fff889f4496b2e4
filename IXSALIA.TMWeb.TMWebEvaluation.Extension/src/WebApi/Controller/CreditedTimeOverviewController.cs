/*
 * Exposes the credited time overview as six POST endpoints under one route prefix, covering three
 * staff scopes (all staff, one staff member, the members of a staff group) crossed with two period
 * kinds (year and month bounds, or a day range). Each action turns its parameters into a period
 * object, passes it with any id to the injected core service, and maps each returned entry to a
 * CreditedTimeOverviewForStaffBindingModel. The controller keeps no state besides the core
 * reference, and all calculation happens in the core.
 */
using IXSALIA.TMWeb.TMWebApi.Attributes;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Controllers.Utils;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Features;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Threading;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using System;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller
{


    [RoutePrefix("api/credited-time-overview")]
    public class CreditedTimeOverviewController : TMWebBaseController
    {
        /// <summary>
        /// Set once in the constructor and used by every action; none of the calculation is done in
        /// this controller.
        /// </summary>
        private readonly ICreditedTimeOverviewCore creditedTimeOverviewCore;


        /// <summary>
        /// The core service is stored as given, without any check.
        /// </summary>
        public CreditedTimeOverviewController(ICreditedTimeOverviewCore creditedTimeOverviewCore)
        {
            this.creditedTimeOverviewCore = creditedTimeOverviewCore;
        }


        /// <summary>
        /// Every action here carries this same feature gate plus CheckRestrictions, so a new action
        /// should carry both to match the others.
        /// </summary>
        [VerifyFeature(FeatureTypeWebApi.BsmCreditedTimeOverview)]
        [CheckRestrictions]
        [HttpPost]
        [Route("generate-credited-time-overview-for-all-staff-and-months")]
        public async Task<IEnumerable<CreditedTimeOverviewForStaffBindingModel>> GenerateCreditedTimeOverviewForAllStaffAndMonthsAsync(int fromYear, YearMonth fromMonth, int toYear, YearMonth toMonth, MonthSelectionTypeWebApi monthType, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The four year and month values and monthType are passed together to HttpUtils, which
            // builds the month range; this action does no check of its own that the start comes
            // before the end.
            var calculationMonths = HttpUtils.CreateCalculationMonthRangeDto(fromYear, fromMonth, toYear, toMonth, monthType);

            var creditedTimeOverviewList = await this.creditedTimeOverviewCore.GenerateCreditedTimeOverviewForAllStaffAndMonthsAsync(calculationMonths, cancellationToken);

            // Only this action materializes the mapped entries with ToList; the other actions
            // return the Select directly, so their mapping runs only when the result is
            // enumerated.
            return creditedTimeOverviewList.Select(x => new CreditedTimeOverviewForStaffBindingModel(x)).ToList();
        }


        /// <summary>
        /// AccessResource tags staffId with ResourceType.Staff for the authorization attributes.
        /// </summary>
        [VerifyFeature(FeatureTypeWebApi.BsmCreditedTimeOverview)]
        [CheckRestrictions]
        [HttpPost]
        [Route("generate-credited-time-overview-for-single-staff-and-months")]
        public async Task<IEnumerable<CreditedTimeOverviewForStaffBindingModel>> GenerateCreditedTimeOverviewForSingleStaffAndMonthsAsync([AccessResource(ResourceType.Staff)] long staffId, int fromYear, YearMonth fromMonth, int toYear, YearMonth toMonth, MonthSelectionTypeWebApi monthType, CancellationToken cancellationToken = default(CancellationToken))
        {
            var calculationMonths = HttpUtils.CreateCalculationMonthRangeDto(fromYear, fromMonth, toYear, toMonth, monthType);

            // The core takes the month range first and the staff id second, the reverse of the
            // action's parameter order.
            var creditedTimeOverviewList = await this.creditedTimeOverviewCore.GenerateCreditedTimeOverviewForSingleStaffAndMonthsAsync(calculationMonths, staffId, cancellationToken);

            return creditedTimeOverviewList.Select(x => new CreditedTimeOverviewForStaffBindingModel(x));
        }


        // GenerateCreditedTimeOverviewForStaffOfStaffGroupAndMonthsAsync
        [VerifyFeature(FeatureTypeWebApi.BsmCreditedTimeOverview)]
        [CheckRestrictions]
        [HttpPost]
        [Route("generate-credited-time-overview-for-staff-of-staff-group-and-months")]
        public async Task<IEnumerable<CreditedTimeOverviewForStaffBindingModel>> GenerateCreditedTimeOverviewForStaffOfStaffGroupAndMonthsAsync([AccessResource(ResourceType.StaffGroup)] long staffGroupId, int fromYear, YearMonth fromMonth, int toYear, YearMonth toMonth, MonthSelectionTypeWebApi monthType, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same month range handling as above; the result is still a list of per-staff models,
            // produced by the core from the group id.
            var calculationMonths = HttpUtils.CreateCalculationMonthRangeDto(fromYear, fromMonth, toYear, toMonth, monthType);

            var creditedTimeOverviewList = await this.creditedTimeOverviewCore.GenerateCreditedTimeOverviewForStaffOfStaffGroupAndMonthsAsync(calculationMonths, staffGroupId, cancellationToken);

            return creditedTimeOverviewList.Select(x => new CreditedTimeOverviewForStaffBindingModel(x));
        }



        // GenerateCreditedTimeOverviewForAllStaffAndDaysAsync
        [VerifyFeature(FeatureTypeWebApi.BsmCreditedTimeOverview)]
        [CheckRestrictions]
        [HttpPost]
        [Route("generate-credited-time-overview-for-all-staff-and-days")]
        public async Task<IEnumerable<CreditedTimeOverviewForStaffBindingModel>> GenerateCreditedTimeOverviewForAllStaffAndDaysAsync(DateTime fromDay, DateTime toDay, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The day variants skip HttpUtils: both DateTime values are converted with
            // ToItensoDate and wrapped in a DateFrame running from fromDay to toDay.
            var dateFrame = new DateFrame(fromDay.ToItensoDate(), toDay.ToItensoDate());

            var creditedTimeOverviewList = await this.creditedTimeOverviewCore.GenerateCreditedTimeOverviewForAllStaffAndDaysAsync(dateFrame, cancellationToken);

            return creditedTimeOverviewList.Select(x => new CreditedTimeOverviewForStaffBindingModel(x));
        }


        // GenerateCreditedTimeOverviewForSingleStaffAndDaysAsync
        [VerifyFeature(FeatureTypeWebApi.BsmCreditedTimeOverview)]
        [CheckRestrictions]
        [HttpPost]
        [Route("generate-credited-time-overview-for-single-staff-and-days")]
        public async Task<IEnumerable<CreditedTimeOverviewForStaffBindingModel>> GenerateCreditedTimeOverviewForSingleStaffAndDaysAsync([AccessResource(ResourceType.Staff)] long staffId, DateTime fromDay, DateTime toDay, CancellationToken cancellationToken = default(CancellationToken))
        {
            var dateFrame = new DateFrame(fromDay.ToItensoDate(), toDay.ToItensoDate());

            // As in the month variant, the staff id follows the period argument in the core call.
            var creditedTimeOverviewList = await this.creditedTimeOverviewCore.GenerateCreditedTimeOverviewForSingleStaffAndDaysAsync(dateFrame, staffId, cancellationToken);

            return creditedTimeOverviewList.Select(x => new CreditedTimeOverviewForStaffBindingModel(x));
        }


        // GenerateCreditedTimeOverviewForStaffOfStaffGroupAndDaysAsync
        [VerifyFeature(FeatureTypeWebApi.BsmCreditedTimeOverview)]
        [CheckRestrictions]
        [HttpPost]
        [Route("generate-credited-time-overview-for-staff-of-staff-group-and-days")]
        public async Task<IEnumerable<CreditedTimeOverviewForStaffBindingModel>> GenerateCreditedTimeOverviewForStaffOfStaffGroupAndDaysAsync([AccessResource(ResourceType.StaffGroup)] long staffGroupId, DateTime fromDay, DateTime toDay, CancellationToken cancellationToken = default(CancellationToken))
        {
            var dateFrame = new DateFrame(fromDay.ToItensoDate(), toDay.ToItensoDate());

            // The same DateFrame construction is repeated in each of the three day actions, so a
            // change to day handling has to be made in all of them.
            var creditedTimeOverviewList = await this.creditedTimeOverviewCore.GenerateCreditedTimeOverviewForStaffOfStaffGroupAndDaysAsync(dateFrame, staffGroupId, cancellationToken);

            return creditedTimeOverviewList.Select(x => new CreditedTimeOverviewForStaffBindingModel(x));
        }
    }
}
