using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto
{
    /// <summary>
    /// All types of calculated automated time balance correction shall implement this interface.
    /// </summary>
    public interface ICalculatedAutoTimeAccountCorrectionDto
    {
        /// <summary>
        /// Type has only a getter, so each implementing class fixes its own kind of correction.
        /// </summary>
        long Id { get; set; }
        TimeSpan CreditedTimes { get; set; }
        long StaffId { get; set; }
        /// <summary>
        /// Date from Itenso.TimePeriod holds only the day, so one correction is tied to one working
        /// day.
        /// </summary>
        Date WorkingDay { get; set; }
        AutoTimeAccountCorrectionType Type { get; }
    }
}
