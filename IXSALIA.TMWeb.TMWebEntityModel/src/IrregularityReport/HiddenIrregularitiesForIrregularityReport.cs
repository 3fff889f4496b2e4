/*
 * Stores one span of hidden irregularities as two plain DateTime columns. ToDateFrame joins them
 * into a library date frame, and ToDto reuses that frame as the working days, so both use the same
 * conversion.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Visibility;

namespace IXSALIA.TMWeb.TMWebEntityModel.IrregularityReport
{
    /// <summary>
    /// Irregularities of one type hidden from the report for a staff member over a range of
    /// working days, both days included.
    /// </summary>
    public class HiddenIrregularitiesForIrregularityReport
    {
        public long Id { get; set; }

        public long StaffId { get; set; }

        public virtual Staff Staff { get; set; }

        public IrregularityType Type { get; set; }

        public DateTime FirstWorkingDay { get; set; }

        public DateTime LastWorkingDay { get; set; }

        public string Reason { get; set; }

        public IDateFrame ToDateFrame()
        {
            return new DateFrame(FirstWorkingDay.ToItensoDate(), LastWorkingDay.ToItensoDate());
        }

        /// <summary>
        /// The Id is not passed on, so the DTO names the hidden span only by staff member,
        /// irregularity type and working days.
        /// </summary>
        public HiddenIrregularitiesForIrregularityReportDto ToDto()
        {
            return new HiddenIrregularitiesForIrregularityReportDto
            {
                StaffId = StaffId,
                IrregularityType = Type,
                WorkingDays = ToDateFrame(),
                Reason = Reason
            };
        }
    }
}
