using IXSALIA.TMWeb.TMWebModel.Shift.License;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.License;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebShift.Extension.DatabaseAccessor
{
  /// <summary>
  /// Data access for each employee's shift-worker licence.
  /// </summary>
  public interface IStaffShiftLicenseDataAccessor
  {
    /// <summary>
    /// amount of staff with shift licence
    /// </summary>
    Task<int> GetAmountOfShiftWorkersAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// get shift lizence
    /// </summary>
    Task<GetStaffShiftLicenseSettingsDto> GetAsync(long staffId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Single yes or no over the whole set of staff ids; use GetShiftWorkerStateForStaffAsync for
    /// the state of each one.
    /// </summary>
    Task<bool> AreStaffShiftWorkersAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken);
    /// <summary>
    /// Keyed by staff id, giving the shift-worker state per employee.
    /// </summary>
    Task<IDictionary<long, bool>> GetShiftWorkerStateForStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken);

    /// <summary>
    /// setzt StaffShiftLicense (shiftworker Einstellung) eines staff
    /// </summary>
    Task<GetStaffShiftLicenseSettingsDto> SetAsync(SetStaffShiftLicenseSettingsDto setDto, CancellationToken cancellationToken = default);
  }
}
