/*
 * Exposes two POST endpoints under api/payroll-systems/dalug/staff for reading and writing deviant
 * staff numbers. The read path first asks the feature handler which staff the current user may
 * access for the view feature. It then fetches deviant numbers for only those staff ids and pairs
 * each number with its staff record. The write path is gated by the edit feature attribute,
 * converts the posted binding models to DTOs and hands them to the core in one call.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Mapper;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Dalug;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebModel.Staff;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Staff
{
    [Authorize]
    [RoutePrefix("api/payroll-systems/dalug/staff")]
    public class DalugStaffController : TMWebBaseController
    {
        /// <summary>
        /// Core service that loads and stores deviant staff numbers; both endpoints go through it.
        /// </summary>
        private readonly IDalugDeviantStaffNumberCore dalugDeviantStaffNumberCore;
        private readonly FeatureHandler featureHandler;


        public DalugStaffController(IDalugDeviantStaffNumberCore dalugDeviantStaffNumberCore, FeatureHandler featureHandler)
            : base()
        {
            this.dalugDeviantStaffNumberCore = dalugDeviantStaffNumberCore;
            this.featureHandler = featureHandler;
        }


        [Route("get-with-deviant-numbers")]
        [HttpPost]
        public async Task<IEnumerable<StaffWithDeviantStaffNumberForDalugBindingModel>> GetStaffWithDeviantStaffNumbersAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only staff returned here are queried below, so the response is limited to staff the
            // user can access under the view feature.
            IEnumerable<StaffDto> allowedToEditStaff = await featureHandler.GetAccessableStaffForFeatureAsync(GetUserId(), FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport_Lexware_DeviantStaffNumbers_View, true, cancellationToken);

            // ToList evaluates the id projection once, so the core receives a fixed list of ids.
            IEnumerable<long> staffIds = allowedToEditStaff.Select(staff => staff.Id).ToList();
            IEnumerable<DalugDeviantStaffNumberDto> deviantStaffNumberForContracts = dalugDeviantStaffNumberCore.GetDeviantStaffNumbers(staffIds);

            IList<StaffWithDeviantStaffNumberForDalugBindingModel> staffWithDeviantStaffNumbersForContracts = new List<StaffWithDeviantStaffNumberForDalugBindingModel>();

            foreach (DalugDeviantStaffNumberDto deviantStaffNumber in deviantStaffNumberForContracts)
            {
                // Single throws if no accessible staff, or more than one, has this staff id. Every
                // number the core returns must therefore belong to exactly one staff in the list
                // queried above.
                StaffDto staffOfContract = allowedToEditStaff.Single(staff => staff.Id == deviantStaffNumber.StaffId);
                StaffWithDeviantStaffNumberForDalugBindingModel staffWithDeviantStaffNumberForContract = new StaffWithDeviantStaffNumberForDalugBindingModel(deviantStaffNumber, staffOfContract);
                staffWithDeviantStaffNumbersForContracts.Add(staffWithDeviantStaffNumberForContract);
            }

            return staffWithDeviantStaffNumbersForContracts;
        }

        [Route("set-deviant-numbers")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport_Lexware_DeviantStaffNumbers_Edit)]
        public async Task EditStaffWithDeviantStaffNumbersAsync([FromBody][AccessResource]ValueBindingModel<IEnumerable<SetDeviantStaffNumberForDalugBindingModel>> wrappedDevaintStaffNumbersToSet,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtilsForAspNet.EnsureNotNull(wrappedDevaintStaffNumbersToSet);
            // A wrapper whose Value is null yields an empty sequence rather than null, so the core
            // always receives a sequence. ToList runs every mapping before the await.
            IEnumerable<DalugDeviantStaffNumberDto> devaintStaffNumbersToSet = wrappedDevaintStaffNumbersToSet?.Value?.Select(devaintStaffNumberToSet => devaintStaffNumberToSet.ToDalugDeviantStaffNumberDto()).ToList() ?? Enumerable.Empty<DalugDeviantStaffNumberDto>();
            await dalugDeviantStaffNumberCore.SetDeviantStaffNumbersAsync(devaintStaffNumbersToSet, cancellationToken);
        }
    }
}
