using System.Threading.Tasks;
using System.Threading;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Shift.License;
using IXSALIA.Library.Utils.Common;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebCore.Shift
{
    /// <summary>
    /// This class serves as a base class to handle shift worker licenses.
    /// <para>
    /// Shift worker scheduling is no core feature of TM Enterprise-as-a-Service.
    /// Instead, it is an optional feature available as an app, which is in fact what this class is
    /// for. It is intended to be sub-classed within the shift worker scheduling app or shift worker
    /// configuration calculation app otherwise.
    /// </para>
    /// </summary>
    public class StaffShiftLicenseCoreBase : IStaffShiftLicenseCoreBase
    {
        /// <inheritdoc />
        public Task<GetStaffShiftLicenseSettingsDto> GetAsync(long staffId, CancellationToken cancellationToken = default)
            => Task.FromResult(new GetStaffShiftLicenseSettingsDto
            {
                StaffId = staffId,
                /*
                 * IMPORTANT:
                 * Ensure to always return is shift worker as false.
                 * This is important to be compatible with the free shift worker accounts.
                 */
                IsShiftWorker = false
            });

        /// <inheritdoc />
        public Task<int> GetAmountOfShiftWorkersAsync(CancellationToken cancellationToken = default)
            => Task.FromResult(0);

        /// <summary>
        /// This always answers false, even for an empty set of ids, because the base implementation
        /// knows no shift workers.
        /// </summary>
        public Task<bool> AreStaffShiftWorkersAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken)
            => Task.FromResult(false);

        /// <summary>
        /// Every given staff id is mapped to false, so callers can look up each id without a
        /// missing-key check. Duplicate ids make ToDictionary throw, and an empty input gives an
        /// empty dictionary.
        /// </summary>
        public Task<IDictionary<long, bool>> GetShiftWorkerStateForStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken)
        {
            // NOTE Ensure always return the correct server side value for base core implementation

            CheckUtils.EnsureNotNull(staffIds);

            // The dictionary is built straight away, so a lazy sequence is enumerated once inside
            // this call.
            return Task.FromResult<IDictionary<long, bool>>(
                staffIds.ToDictionary(staffId => staffId, staffId => false));
        }
    }
}
