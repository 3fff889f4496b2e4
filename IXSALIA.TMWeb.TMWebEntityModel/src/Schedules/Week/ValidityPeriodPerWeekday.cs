using System.ComponentModel.DataAnnotations;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Week
{
    /// <summary>
    /// When the working days of a weekly work schedule start, relative to midnight; it shares
    /// the weekly work schedule's key and is deleted with it.
    /// </summary>
    public class ValidityPeriodPerWeekday
    {
        public ValidityPeriodPerWeekday()
        {
        }

        public ValidityPeriodPerWeekday(ValidityPeriodPerWeekdayDto dto)
        {
            ImportDto(dto);
        }

        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Start of each working day after midnight, in ticks.
        /// </summary>
        public long RelativeStart { get; set; }

        public void ImportDto(ValidityPeriodPerWeekdayDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            RelativeStart = dto.RelativeStart.Ticks;
        }

        public ValidityPeriodPerWeekdayDto ToDto()
        {
            return new ValidityPeriodPerWeekdayDto
            {
                RelativeStart = RelativeStart.ToTimeSpan()
            };
        }
    }
}
