/*
 * Maps a weekly work schedule to database columns through data annotations, and converts it to and
 * from DTOs. ImportEditWeeklyWorkScheduleDto overwrites the scalar fields and the seven weekday
 * ids. It creates the weekday assignment on the first import and changes the validity period only
 * when the DTO carries one. ToMinimumDto returns only the scalar fields. ToDto converts the daily
 * work schedules once, then resolves each weekday's id against that converted list, so the weekday
 * slots and the full list hold the same DTO objects.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;

namespace IXSALIA.TMWeb.TMWebEntityModel.Schedules.Week
{
    /// <summary>
    /// A weekly work schedule: its daily work schedules, which of them applies on which weekday
    /// and when the working days start.
    /// </summary>
    public class WeeklyWorkSchedule
    {
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// The index is not unique, so the database lets two schedules share a Number.
        /// </summary>
        [Index]
        public long Number { get; set; }

        /// <summary>
        /// The length limit comes from the DTO's constant, so the column and the DTO validation
        /// share one value.
        /// </summary>
        [StringLength(WeeklyWorkScheduleMinimumDto.MaximalLengthOfName)]
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Starts as an empty list so a new schedule can take daily schedules at once; a setter can
        /// still assign null, which ToDto guards against.
        /// </summary>
        public virtual IList<DailyWorkScheduleOfWeeklyWorkSchedule> DailyWorkSchedules { get; set; } = new List<DailyWorkScheduleOfWeeklyWorkSchedule>();

        public virtual ValidityPeriodPerWeekday ValidityPeriodPerWeekday { get; set; }

        public virtual WeekdaysWorkSchedule WeekdaysWorkSchedule { get; set; }

        /// <summary>
        /// The contracts using the schedule.
        /// </summary>
        public virtual IList<Contract.Contract> Contracts { get; set; }

        /// <summary>
        /// Takes over number, name, description, the daily work schedule of each weekday and the
        /// validity period.
        /// </summary>
        public void ImportEditWeeklyWorkScheduleDto(EditWeeklyWorkScheduleDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Number = dto.Number;
            Name = dto.Name;
            Description = dto.Description;

            // Only the first import creates the assignment; later imports reuse the existing
            // instance and overwrite its ids.
            if (WeekdaysWorkSchedule == null)
            {
                WeekdaysWorkSchedule = new WeekdaysWorkSchedule();
            }

            // Each id is copied as the DTO holds it, so the DTO's value replaces any earlier
            // assignment for that weekday.
            WeekdaysWorkSchedule.MondayWorkScheduleId = dto.MondayWorkScheduleId;
            WeekdaysWorkSchedule.TuesdayWorkScheduleId = dto.TuesdayWorkScheduleId;
            WeekdaysWorkSchedule.WednesdayWorkScheduleId = dto.WednesdayWorkScheduleId;
            WeekdaysWorkSchedule.ThursdayWorkScheduleId = dto.ThursdayWorkScheduleId;
            WeekdaysWorkSchedule.FridayWorkScheduleId = dto.FridayWorkScheduleId;
            WeekdaysWorkSchedule.SaturdayWorkScheduleId = dto.SaturdayWorkScheduleId;
            WeekdaysWorkSchedule.SundayWorkScheduleId = dto.SundayWorkScheduleId;

            // A null validity period in the DTO leaves the stored one unchanged instead of
            // clearing it.
            if (dto.ValidityPeriodPerWeekday != null)
            {
                if (ValidityPeriodPerWeekday == null)
                {
                    // The first time, the period is built from the DTO; after that the existing
                    // instance is updated in place, keeping its identity.
                    ValidityPeriodPerWeekday = new ValidityPeriodPerWeekday(dto.ValidityPeriodPerWeekday);
                }
                else
                {
                    ValidityPeriodPerWeekday.ImportDto(dto.ValidityPeriodPerWeekday);
                }
            }
        }

        /// <summary>
        /// Reads only scalar fields, so no navigation property needs to be loaded.
        /// </summary>
        public WeeklyWorkScheduleMinimumDto ToMinimumDto()
        {
            return new WeeklyWorkScheduleMinimumDto
            {
                Id = Id,
                Number = Number,
                Name = Name,
                Description = Description
            };
        }

        /// <summary>
        /// Needs the daily work schedules, the weekday assignment and the validity period loaded;
        /// a weekday whose daily work schedule is not loaded stays empty.
        /// </summary>
        public WeeklyWorkScheduleDto ToDto()
        {
            // A null collection is treated as empty, so the weekday lookups below return null
            // instead of throwing.
            var dailyWorkSchedules = (DailyWorkSchedules ?? new List<DailyWorkScheduleOfWeeklyWorkSchedule>())
                .Select(dailyWorkSchedule => dailyWorkSchedule.ToDto())
                .ToList();

            // A null id gives null, and so does an id with no match; the first match wins.
            // Example: daily schedules with Id 5 and 7 and Monday id 7 give the Id 7 DTO, while
            // Monday id 9 gives null.
            DailyWorkScheduleOfWeeklyWorkScheduleDto FindDailyWorkSchedule(long? dailyWorkScheduleId) =>
                dailyWorkScheduleId.HasValue ? dailyWorkSchedules.FirstOrDefault(dailyWorkSchedule => dailyWorkSchedule.Id == dailyWorkScheduleId.Value) : null;

            // With no weekday assignment, the ?. operator passes null for every weekday; a missing
            // validity period becomes an empty DTO, not null.
            var weeklyWorkSchedule = new WeeklyWorkScheduleDto
            {
                Id = Id,
                Number = Number,
                Name = Name,
                Description = Description,
                MondayWorkSchedule = FindDailyWorkSchedule(WeekdaysWorkSchedule?.MondayWorkScheduleId),
                TuesdayWorkSchedule = FindDailyWorkSchedule(WeekdaysWorkSchedule?.TuesdayWorkScheduleId),
                WednesdayWorkSchedule = FindDailyWorkSchedule(WeekdaysWorkSchedule?.WednesdayWorkScheduleId),
                ThursdayWorkSchedule = FindDailyWorkSchedule(WeekdaysWorkSchedule?.ThursdayWorkScheduleId),
                FridayWorkSchedule = FindDailyWorkSchedule(WeekdaysWorkSchedule?.FridayWorkScheduleId),
                SaturdayWorkSchedule = FindDailyWorkSchedule(WeekdaysWorkSchedule?.SaturdayWorkScheduleId),
                SundayWorkSchedule = FindDailyWorkSchedule(WeekdaysWorkSchedule?.SundayWorkScheduleId),
                ValidityPeriodPerWeekday = ValidityPeriodPerWeekday?.ToDto() ?? new ValidityPeriodPerWeekdayDto()
            };
            // Adds every converted daily schedule, including those that no weekday refers to.
            weeklyWorkSchedule.AddDailyWorkSchedules(dailyWorkSchedules);

            return weeklyWorkSchedule;
        }
    }
}
