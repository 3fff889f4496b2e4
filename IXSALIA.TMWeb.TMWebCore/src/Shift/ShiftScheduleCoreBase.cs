using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;


namespace IXSALIA.TMWeb.TMWebCore.Shift
{
    /// <summary>
    /// This class serves as a base class to access and modify shift schedules.
    /// <para>
    /// Shift worker scheduling is no core feature of TM Enterprise-as-a-Service.
    /// Instead, it is an optional feature available as an app, which is in fact what this class is
    /// for. It is intended to be sub-classed within the shift worker scheduling app and
    /// then implements the core logic.
    /// </para>
    /// </summary>
    public class ShiftScheduleCoreBase : IShiftScheduleCoreBase
    {
        /// <inheritdoc />
        public Task<bool> IsShiftScheduleExistingAsync(long shiftScheduleId,
            CancellationToken cancellationToken = default)
            => Task.FromResult(false);

        /// <inheritdoc />
        public async Task<IEnumerable<MinimalShiftScheduleDto>> GetAllAsync(CancellationToken cancellationToken = default)
            => await Task.FromResult(new List<MinimalShiftScheduleDto>());
    }
}
