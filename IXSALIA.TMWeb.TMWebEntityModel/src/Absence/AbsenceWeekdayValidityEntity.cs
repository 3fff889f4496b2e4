/*
 * Holds seven per-weekday flags that default to true. The flags convert to and from
 * AbsenceWeekdayValidityDto: the dto constructor copies each flag in, and ToDto copies them back
 * out.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebEntityModel.Absence
{
    /// <summary>
    /// The weekdays an absence applies to, stored as the WeekdayValidity_ columns of the absence.
    /// A missing dto means every weekday.
    /// </summary>
    [ComplexType]
    public class AbsenceWeekdayValidityEntity
    {
        public AbsenceWeekdayValidityEntity()
        {
        }

        public AbsenceWeekdayValidityEntity(AbsenceWeekdayValidityDto dto)
        {
            // A null dto is replaced by a freshly constructed dto. The flags then take that dto's
            // defaults, not this class's true initializers.
            var source = dto ?? new AbsenceWeekdayValidityDto();
            Mon = source.Mon;
            Tue = source.Tue;
            Wed = source.Wed;
            Thu = source.Thu;
            Fri = source.Fri;
            Sat = source.Sat;
            Sun = source.Sun;
        }

        /// <summary>
        /// These initializers only apply to the parameterless constructor; the dto constructor
        /// overwrites all seven flags.
        /// </summary>
        public bool Mon { get; set; } = true;

        public bool Tue { get; set; } = true;

        public bool Wed { get; set; } = true;

        public bool Thu { get; set; } = true;

        public bool Fri { get; set; } = true;

        public bool Sat { get; set; } = true;

        public bool Sun { get; set; } = true;

        public AbsenceWeekdayValidityDto ToDto()
        {
            return new AbsenceWeekdayValidityDto
            {
                Mon = Mon,
                Tue = Tue,
                Wed = Wed,
                Thu = Thu,
                Fri = Fri,
                Sat = Sat,
                Sun = Sun
            };
        }
    }
}
