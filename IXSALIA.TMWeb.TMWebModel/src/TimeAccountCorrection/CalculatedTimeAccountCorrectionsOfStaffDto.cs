using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Premium;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection {
    /// <summary>
    /// DTO, used to be the representation of a calculated time account correction for a specific staff
    /// </summary>
    public class CalculatedTimeAccountCorrectionsOfStaffDto {
        /// <summary>
        /// the id of the staff this time account correction belongs to
        /// </summary>
        public long StaffId { get; set; }

        /// <summary>
        /// the calculated holidays
        /// </summary>
        public IEnumerable<HolidayTimeAccountCorrectionDto> HolidayTimeAccountCorrections { get; set; }

        /// <summary>
        /// the calculated premiums
        /// </summary>
        public IEnumerable<PremiumTimeAccountCorrectionDto> PremiumTimeAccountCorrections { get; set; }

        /// <summary>
        /// removes all holidays and premiums, which are not inside workingDays
        /// </summary>
        public void FilterForWorkingDays(IDateFrame workingDays) {
            // Throws for a null frame, before either list is replaced.
            CheckUtils.EnsureNotNull(workingDays);

            // Materialised with ToList so the filter runs once, not on every enumeration; a null
            // list throws here.
            HolidayTimeAccountCorrections = HolidayTimeAccountCorrections
                .Where(holidayTimeAccountCorrection => workingDays.HasInside(holidayTimeAccountCorrection.WorkingDay)).ToList();

            // Premiums are filtered with the same day check as holidays; an entry whose working
            // day is outside the frame is dropped.
            PremiumTimeAccountCorrections = PremiumTimeAccountCorrections
                .Where(premiumTimeAccountCorrection => workingDays.HasInside(premiumTimeAccountCorrection.WorkingDay)).ToList();
        }
    }
}
