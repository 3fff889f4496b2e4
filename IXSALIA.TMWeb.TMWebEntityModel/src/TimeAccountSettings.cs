using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.TimeAccount;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// Time account settings of one staff member. Days up to the closing date are closed.
    /// </summary>
    public class TimeAccountSettings
    {
        public long Id { get; set; }

        public long StaffId { get; set; }

        public virtual Staff Staff { get; set; }

        /// <summary>
        /// Null while the time account has never been closed.
        /// </summary>
        public DateTime? ClosingDate { get; set; }

        public TimeAccountSettingsDto ToDto()
        {
            return new TimeAccountSettingsDto(StaffId)
            {
                ClosingDate = ClosingDate?.ToItensoDate()
            };
        }
    }
}
