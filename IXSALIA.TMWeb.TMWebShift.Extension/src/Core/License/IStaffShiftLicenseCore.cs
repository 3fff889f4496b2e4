/*
 * Extends IStaffShiftLicenseCoreBase with one write method, SetAsync. It takes a
 * SetStaffShiftLicenseSettingsDto and answers with a GetStaffShiftLicenseSettingsDto, the same
 * pair that IStaffShiftLicenseDataAccessor.SetAsync uses.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using IXSALIA.TMWeb.TMWebModel.Shift.License;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.License;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core.License
{
  public interface IStaffShiftLicenseCore : IStaffShiftLicenseCoreBase
  {
    /// <summary>
    /// setzt StaffShiftLicense (shiftworker Einstellung) eines staff
    /// </summary>
    Task<GetStaffShiftLicenseSettingsDto> SetAsync(SetStaffShiftLicenseSettingsDto setDto, CancellationToken cancellationToken = default);
  }
}
