/*
 * Holds three flags, one for each of flexible, working-time-dependent and working-day breaks,
 * stored as a complex type inside the owning row. The constructor copies them from an
 * OverallBreakSettingsDto, and ToDto copies them back.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Schedules.Day.Breaks;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Day
{
    /// <summary>
    /// How the break kinds of a daily work schedule count each other's breaks.
    /// </summary>
    [ComplexType]
    public class OverallBreakSettings
    {
        /// <summary>
        /// Used when no dto is involved; all three flags start false.
        /// </summary>
        public OverallBreakSettings()
        {
        }

        /// <summary>
        /// Without a dto no break counts for the others.
        /// </summary>
        public OverallBreakSettings(OverallBreakSettingsDto dto)
        {
            // A null dto leaves all flags false rather than being rejected.
            if (dto == null)
            {
                return;
            }

            IsConsideringAllBreaksForFlexibleBreak = dto.IsConsideringAllBreaksForFlexibleBreak;
            IsConsideringAllBreaksForWorkingTimeDependentBreak = dto.IsConsideringAllBreaksForWorkingTimeDependentBreak;
            IsConsideringAllBreaksForWorkingDayBreak = dto.IsConsideringAllBreaksForWorkingDayBreak;
        }

        public bool IsConsideringAllBreaksForFlexibleBreak { get; set; }

        public bool IsConsideringAllBreaksForWorkingTimeDependentBreak { get; set; }

        public bool IsConsideringAllBreaksForWorkingDayBreak { get; set; }

        /// <summary>
        /// A DTO is returned even for settings built from null, so the caller always gets three
        /// flags, here all false.
        /// </summary>
        public OverallBreakSettingsDto ToDto()
        {
            return new OverallBreakSettingsDto
            {
                IsConsideringAllBreaksForFlexibleBreak = IsConsideringAllBreaksForFlexibleBreak,
                IsConsideringAllBreaksForWorkingTimeDependentBreak = IsConsideringAllBreaksForWorkingTimeDependentBreak,
                IsConsideringAllBreaksForWorkingDayBreak = IsConsideringAllBreaksForWorkingDayBreak
            };
        }
    }
}
