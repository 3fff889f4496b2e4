using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.Plus6Utils.SyncServiceModel
{
    /// <summary>
    ///     The TM synchronisation data to sync.
    /// </summary>
    public class TMWebToPlus6SyncDataDto
    {
        /// <summary>
        ///     Get/set the time staff data to sync into plus6.
        /// </summary>
        public IEnumerable<StaffDto> RelevantTMWebStaff { get; set; }

        /// <summary>
        ///     Gets the time staff data to sync into plus6.
        /// </summary>
        public IEnumerable<StaffDataPlus6SyncServiceDto> StaffData { get; set; }

        /// <summary>
        ///     Gets the time staff info data to sync into plus 6.
        /// </summary>
        public IEnumerable<StaffInfoPlus6SyncServiceDto> StaffInfo { get; set; }

        /// <summary>
        ///     Get/set the time account data to sync into plus6.
        /// </summary>
        public IEnumerable<StaffTimeBalancePlus6SyncServiceDto> StaffTimeBalanceData { get; set; }
    }
}
