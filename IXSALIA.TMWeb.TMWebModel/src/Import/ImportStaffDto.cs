/*
 * Serializable import record pairing a staff member's active flag with its master data.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    [Serializable]
    public class ImportStaffDto
    {
        public Boolean IsActive { get; set; }

        public StaffMasterDataDto MasterData { get; set; }
    }
}
