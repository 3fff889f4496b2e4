/*
 * Holds one flag per weekday saying whether an absence applies on that day, and all seven flags
 * default to true. IsValidOnWorkingDay maps a date's weekday to its flag. The copy constructor
 * duplicates all seven flags from another instance through ImportDto.
 */
using IXSALIA.Library.Utils.Common;
using Itenso.TimePeriod;
using System;

namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    public class AbsenceWeekdayValidityDto
    {
        public AbsenceWeekdayValidityDto() { }

        /// <summary>
        /// Imports the AbsenceWeekdayValidityDto in a "deep copy" manner.
        /// </summary>
        /// <param name="dto">The DTO, which should be imported.</param>
        public AbsenceWeekdayValidityDto(AbsenceWeekdayValidityDto dto)
        {
            // A null dto makes ImportDto throw a NullReferenceException on its first property
            // read.
            ImportDto(dto);
        }

        public bool Mon { get; set; } = true;
        public bool Tue { get; set; } = true;
        public bool Wed { get; set; } = true;
        public bool Thu { get; set; } = true;
        public bool Fri { get; set; } = true;
        public bool Sat { get; set; } = true;
        public bool Sun { get; set; } = true;

        public bool IsValidOnWorkingDay(Date workingDay)
        {
            // Only the weekday of the date matters; for example, any Saturday returns the Sat
            // flag.
            var dayOfWeek = workingDay.DateTime.DayOfWeek;

            switch (dayOfWeek)
            {
                case DayOfWeek.Monday: return Mon;
                case DayOfWeek.Tuesday: return Tue;
                case DayOfWeek.Wednesday: return Wed;
                case DayOfWeek.Thursday: return Thu;
                case DayOfWeek.Friday: return Fri;
                case DayOfWeek.Saturday: return Sat;
                case DayOfWeek.Sunday: return Sun;
                // Reached only by a DayOfWeek value outside the seven defined ones, such as an
                // out-of-range cast.
                default:
                    throw new NotSupportedException("not implemented for " + dayOfWeek.GetNameOfValue());
            }
        }

        /// <summary>
        /// Import a dto based IID in a "deep copy" manner.
        /// </summary>
        /// <param name="dto">The dto, which should be imported.</param>
        private void ImportDto(AbsenceWeekdayValidityDto dto)
        {
            Mon = dto.Mon;
            Tue = dto.Tue;
            Wed = dto.Wed;
            Thu = dto.Thu;
            Fri = dto.Fri;
            Sat = dto.Sat;
            Sun = dto.Sun;
        }
    }
}
