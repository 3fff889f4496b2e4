using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;

namespace IXSALIA.TMWeb.TMWebEntityModel.Holiday
{
    /// <summary>
    /// When a holiday falls: on a fixed month and day or relative to Easter and the like, from the
    /// first relevant year on and, if set, up to the last one.
    /// </summary>
    public class HolidayDateDefinition
    {
        /// <summary>
        /// The key of the holiday definition this rule belongs to.
        /// </summary>
        public long Id { get; set; }

        public virtual HolidayDefinition HolidayDefinition { get; set; }

        public HolidayDateType DateType { get; set; }

        public int Month { get; set; }

        public int Day { get; set; }

        public int FirstRelevantYear { get; set; }

        public int? LastRelevantYear { get; set; }

        public HolidayDateDefinitionDto ToDto()
        {
            return new HolidayDateDefinitionDto
            {
                DateType = DateType,
                Month = Month,
                Day = Day,
                FirstRelevantYear = FirstRelevantYear,
                LastRelevantYear = LastRelevantYear
            };
        }

        public void ImportDto(HolidayDateDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            DateType = dto.DateType;
            Month = dto.Month;
            Day = dto.Day;
            FirstRelevantYear = dto.FirstRelevantYear;
            LastRelevantYear = dto.LastRelevantYear;
        }
    }
}
