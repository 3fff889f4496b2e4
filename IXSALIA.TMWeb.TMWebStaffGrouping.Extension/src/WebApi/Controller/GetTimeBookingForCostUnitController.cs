/*
 * Serves an HTTP GET that returns the time bookings of a staff group's staff, treated as a cost
 * unit, for one calculation month. Year, month and month type become a calculation month, the
 * injected core fetches the bookings, and the result is wrapped in a binding model. If the core
 * throws its cost-unit exception, the bookings carried by that exception are still returned, with
 * the response marked as not generated for all staff and the exception's details imported.
 */
#region Using directives

using IXSALIA.TMWeb.TMWebApi;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.TimeBooking;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Controllers.Utils;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebException.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;

#endregion Using directives

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.Controller
{
    [RoutePrefix("api/bookings-for-cost-unit")]
    public class GetTimeBookingForCostUnitController : TMWebBaseController
    {
        public GetTimeBookingForCostUnitController(IGetTimeBookingForCostUnitCore getTimeBookingForCostUnitCore) =>
            this.getTimeBookingForCostUnitCore = getTimeBookingForCostUnitCore;

        #region public methods

        /// <summary>
        ///     Get the time booking for a cost unit.
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="monthType"></param>
        /// <param name="staffGroupId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>A <see cref="GetTimeBookingsBindingModel" /> object.</returns>
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.BookingFillings_FillingStaffGrouping_GetBookingsForCostUnit)]
        public async Task<GetTimeBookingsBindingModel> GetTimeBookingsForCostUnitAsync(
            int year,
            YearMonth month,
            MonthSelectionTypeWebApi monthType,
            [AccessResource(ResourceType.StaffGroup)]
            long staffGroupId,
            System.Threading.CancellationToken cancellationToken = default)
        {
            var calculationMonth = HttpUtils.CreateCalculationMonthDto(year, month, monthType);

            var timeBookingsAsBindingModel = new GetTimeBookingsBindingModel();

            IEnumerable<TimeBookingDto> timeBookingDtos;

            try
            {
                timeBookingDtos =
                    await getTimeBookingForCostUnitCore.GetTimeBookingsForStaffOfStaffGroupAsCostUnitAsync(staffGroupId, calculationMonth, cancellationToken);

                // This runs only when the core call completes without throwing, so true means
                // every staff member's bookings were produced.
                timeBookingsAsBindingModel.CouldBeGeneratedForAllStaff = true;
            }
            catch (CouldNotGetTimeBookingsForCostUnitException ex)
            {
                // The `as` cast yields null when the exception's collection is not an IList, and
                // the fallback below then turns that null into an empty result.
                timeBookingDtos = ex.TimeBookingsOfCostUnit as IList<TimeBookingDto>;
                timeBookingsAsBindingModel.CouldBeGeneratedForAllStaff = false;
                timeBookingsAsBindingModel.ImportException(ex);
            }

            // The null-coalescing fallback keeps TimeBookings non-null on both paths, and ToList
            // converts each booking once, before the response is returned.
            timeBookingsAsBindingModel.TimeBookings =
                timeBookingDtos?.Select(
                    tb => new GetTimeBookingBindingModel(tb)).ToList() ??
                Enumerable.Empty<GetTimeBookingBindingModel>();

            return timeBookingsAsBindingModel;
        }
        #endregion Public Methods

        #region private fields

        private readonly IGetTimeBookingForCostUnitCore getTimeBookingForCostUnitCore;

        #endregion private fields
    }
}
