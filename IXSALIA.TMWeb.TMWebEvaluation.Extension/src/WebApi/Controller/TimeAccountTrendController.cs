/*
 * Serves the time account trend for one staff member over a range of months through a single POST
 * endpoint. The settings arrive in the request body; the public action takes the staff id and
 * converts the months into a calculation month range, then a private overload asks the core
 * service for the trend and wraps the result in a TimeAccountTrendBindingModel.
 */
using IXSALIA.TMWeb.TMWebApi.Attributes;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller
{
    [RoutePrefix("api/time-account-trend")]
    public class TimeAccountTrendController : TMWebBaseController
    {
        private readonly ITimeAccountTrendCore timeAccountTrendCore;

        public TimeAccountTrendController(ITimeAccountTrendCore timeAccountTrendCore)
        {
            this.timeAccountTrendCore = timeAccountTrendCore;
        }

        /// <summary>
        /// Unlike the credited time actions, AccessResource here names no resource type and sits on
        /// the whole settings object, whose StaffId is the staff member the trend is built for.
        /// </summary>
        [HttpPost]
        [Route("generate-time-account-trend")]
        [CheckRestrictions]
        [VerifyFeature(FeatureTypeWebApi.BsmTimeAccountTrend)]
        public async Task<TimeAccountTrendBindingModel> GenerateTimeAccountTrendAsync([FromBody][Required][AccessResource] TimeAccountTrendSettingsBindingModel settings, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await this.GenerateTimeAccountTrendAsync(settings.StaffId, settings.Months.ToCalculationMonthRangeDto(), cancellationToken);
        }

        private async Task<TimeAccountTrendBindingModel> GenerateTimeAccountTrendAsync(long staffId, CalculationMonthRangeDto calculationMonths, CancellationToken cancellationToken = default(CancellationToken))
        {
            var timeAccountTrend = await this.timeAccountTrendCore.GenerateTimeAccountTrendAsync(staffId, calculationMonths, cancellationToken);

            return new TimeAccountTrendBindingModel(timeAccountTrend);
        }
    }
}
