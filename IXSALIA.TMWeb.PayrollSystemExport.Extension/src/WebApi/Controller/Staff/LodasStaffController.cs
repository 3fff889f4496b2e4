/*
 * Lists and updates Lodas deviant staff numbers, scoping the read side to staff the calling user
 * can reach. Reading fetches the accessible staff from FeatureHandler, asks the core for deviant
 * numbers of just those ids, and joins each record to its staff entry to build the response.
 * Writing is gated by a feature attribute and maps every posted binding model to a Lodas DTO
 * before the core saves them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using VSLib = IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Lodas;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Staff
{
    [Authorize]
    [RoutePrefix("api/payroll-systems/lodas/staff")]
    public class LodasStaffController : TMWebBaseController
    {
        private readonly ILodasDeviantStaffNumberCore lodasDeviantStaffNumberCore;
        private readonly FeatureHandler featureHandler;

        public LodasStaffController(
            ILodasDeviantStaffNumberCore lodasDeviantStaffNumberCore,
            FeatureHandler featureHandler)
        {
            this.lodasDeviantStaffNumberCore = lodasDeviantStaffNumberCore;
            this.featureHandler = featureHandler;
        }

        /// <summary>
        /// This route carries no VerifyFeature attribute; the result is scoped by the
        /// accessible-staff lookup below.
        /// </summary>
        [Route("get-with-deviant-numbers")]
        [HttpPost]
        public async Task<IEnumerable<StaffWithDeviantStaffNumberForLodasBindingModel>> GetStaffWithDeviantStaffNumbersAsync(CancellationToken cancellationToken = default)
        {
            // The staff returned here is used both as the id filter for the core query and as the
            // source of the staff details matched in the loop.
            var accessableStaff = await featureHandler.GetAccessableStaffForFeatureAsync(GetUserId(), FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport_Lexware_DeviantStaffNumbers_View, limitToAtLeastReadOnlyPermissionGroup: true, cancellationToken);
            var accessableStaffIds = accessableStaff
                .Select(staff => staff.Id)
                .ToList();

            var withDeviantStaffNumbers = lodasDeviantStaffNumberCore.GetDeviantStaffNumbers(accessableStaffIds);

            var result = new List<StaffWithDeviantStaffNumberForLodasBindingModel>();
            foreach (var deviantStaffNumber in withDeviantStaffNumbers)
            {
                // Single throws InvalidOperationException when a record's StaffId is absent from
                // the accessible staff or appears more than once, so each record the core returns
                // must belong to exactly one of the ids passed in.
                var matchingStaff = accessableStaff.Single(staff => staff.Id == deviantStaffNumber.StaffId);

                var bindingModel = new StaffWithDeviantStaffNumberForLodasBindingModel(deviantStaffNumber, matchingStaff);
                result.Add(bindingModel);
            }

            return result;
        }

        [Route("set-deviant-numbers")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport_Lexware_DeviantStaffNumbers_Edit)]
        public async Task EditStaffWithDeviantStaffNumbersAsync([FromBody] [AccessResource] ValueBindingModel<IEnumerable<SetDeviantStaffNumberForLodasBindingModel>> wrappedDevaintStaffNumbersToSet, CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(wrappedDevaintStaffNumbersToSet);

            // If Value is null the result is an empty sequence, so the core is called with nothing
            // to set; ToList materializes the mapped DTOs once.
            var devaintStaffNumbersToSet = wrappedDevaintStaffNumbersToSet?.Value?.Select(devaintStaffNumberToSet => devaintStaffNumberToSet.ToLodasDeviantStaffNumberDto()).ToList()
                ?? Enumerable.Empty<LodasDeviantStaffNumberDto>();

            await lodasDeviantStaffNumberCore.SetDeviantStaffNumbersAsync(devaintStaffNumbersToSet, cancellationToken);
        }
    }
}
