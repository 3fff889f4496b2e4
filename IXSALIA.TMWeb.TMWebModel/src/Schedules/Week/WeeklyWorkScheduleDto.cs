using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week
{
    /// <summary>
    ///     Dto representing a weekly work schedule with all details. It has all work schedules 
    ///     assigned per day of week.
    /// </summary>
    public class WeeklyWorkScheduleDto : WeeklyWorkScheduleMinimumDto
    {

        /// <summary>
        /// The list only ever grows within this class. Callers get copies of it and never the list
        /// itself.
        /// </summary>
        private readonly IList<DailyWorkScheduleOfWeeklyWorkScheduleDto> dailyWorkSchedules =
            new List<DailyWorkScheduleOfWeeklyWorkScheduleDto>();



        /// <summary>
        ///     Constructor of this class
        /// </summary>
        public WeeklyWorkScheduleDto()
        {
        }

        /// <summary>
        ///     Constructor of this class importing another weekly work schedule.
        /// </summary>
        /// <param name="dto"> Dto to import
        ///     Class must not be null.</param>
        public WeeklyWorkScheduleDto(WeeklyWorkScheduleDto dto)
        {
            // The source must not be null, because ImportDto reads from it directly.
            ImportDto(dto);
        }

        /// <summary>
        ///     Gets all daily work schedules.
        /// </summary>
        public IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto> DailyWorkSchedules
        {
            get
            {
                // Returns a copy, so callers cannot change the internal list through it.
                return dailyWorkSchedules.ToList();
            }
        }

        /// <summary>
        ///     Get the daily work schedule ids.
        /// </summary>
        public IEnumerable<long> DailyWorkScheduleIds
        {
            get
            {
                // Holds one id per list entry. A schedule added twice appears twice.
                return DailyWorkSchedules.Select(x => x.Id).ToList();
            }
        }

        /// <summary>
        ///     Get the id of the assigned monday work schedule. May be null.
        /// </summary>
        public long? MondayWorkScheduleId => MondayWorkSchedule?.Id;

        /// <summary>
        ///     Get the monday work schedule or null.
        /// </summary>
        public DailyWorkScheduleOfWeeklyWorkScheduleDto MondayWorkSchedule { get; set; }

        /// <summary>
        ///     Get the id of the assigned tuesday work schedule. May be null.
        /// </summary>
        public long? TuesdayWorkScheduleId => TuesdayWorkSchedule?.Id;

        /// <summary>
        ///     Get the tuesday work schedule or null.
        /// </summary>
        public DailyWorkScheduleOfWeeklyWorkScheduleDto TuesdayWorkSchedule { get; set; }

        /// <summary>
        ///     Get the id of the assigned wednesday work schedule. May be null.
        /// </summary>
        public long? WednesdayWorkScheduleId => WednesdayWorkSchedule?.Id;

        /// <summary>
        ///     Get the wednesday work schedule or null.
        /// </summary>
        public DailyWorkScheduleOfWeeklyWorkScheduleDto WednesdayWorkSchedule { get; set; }

        /// <summary>
        ///     Get the id of the assigned thursday work schedule. May be null.
        /// </summary>
        public long? ThursdayWorkScheduleId => ThursdayWorkSchedule?.Id;

        /// <summary>
        ///     Get the thursday work schedule or null.
        /// </summary>
        public DailyWorkScheduleOfWeeklyWorkScheduleDto ThursdayWorkSchedule { get; set; }

        /// <summary>
        ///     Get the id of the assigned friday work schedule. May be null.
        /// </summary>
        public long? FridayWorkScheduleId => FridayWorkSchedule?.Id;

        /// <summary>
        ///     Get the friday work schedule or null.
        /// </summary>
        public DailyWorkScheduleOfWeeklyWorkScheduleDto FridayWorkSchedule { get; set; }

        /// <summary>
        ///     Get the id of the assigned saturday work schedule. May be null.
        /// </summary>
        public long? SaturdayWorkScheduleId => SaturdayWorkSchedule?.Id;

        /// <summary>
        ///     Get the saturday work schedule or null.
        /// </summary>
        public DailyWorkScheduleOfWeeklyWorkScheduleDto SaturdayWorkSchedule { get; set; }

        /// <summary>
        ///     Get the id of the assigned sunday work schedule. May be null.
        /// </summary>
        public long? SundayWorkScheduleId => SundayWorkSchedule?.Id;

        /// <summary>
        ///     Get the sunday work schedule or null.
        /// </summary>
        public DailyWorkScheduleOfWeeklyWorkScheduleDto SundayWorkSchedule { get; set; }

        /// <summary>
        ///     Indicates that weekly work schedule may be deleted.
        /// </summary>
        public bool IsDeletable { get; set; }

        /// <summary>
        ///     Indicates that weekly work schedule may be edited.
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        ///     Indicates, if the weekly work schedule is assigned any time, independent of
        ///     the assignment period to staff members via employement contracts.
        ///     This does not count the assignment via staff specific work schedule configurations.
        /// </summary>
        public bool IsAssignedAnytimeToStaffViaContract { get; set; }

        /// <summary>
        ///     Get or set validity period of each weekday.
        /// </summary>
        public ValidityPeriodPerWeekdayDto ValidityPeriodPerWeekday { get; set; } = new ValidityPeriodPerWeekdayDto();

        public WeeklyWorkScheduleReasonOfInvalidityType Validity { get; set; }

        /// <summary>
        /// Every Validity value other than Valid makes this false.
        /// </summary>
        public bool IsValid => Validity == WeeklyWorkScheduleReasonOfInvalidityType.Valid;

        /// <summary>
        /// Gets the day dto representing the work schedule on desired week day.
        /// </summary>
        /// <param name="dayOfWeek">Day of week which work schedule is requested.</param>
        /// <returns>DailyWorkSchedule</returns>
        public DailyWorkScheduleOfWeeklyWorkScheduleDto GetWorkScheduleByWeekday(DayOfWeek dayOfWeek)
        {
            // Only a value outside the seven DayOfWeek members reaches the default and throws. An
            // unassigned day returns null without throwing.
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return MondayWorkSchedule;

                case DayOfWeek.Tuesday:
                    return TuesdayWorkSchedule;

                case DayOfWeek.Wednesday:
                    return WednesdayWorkSchedule;

                case DayOfWeek.Thursday:
                    return ThursdayWorkSchedule;

                case DayOfWeek.Friday:
                    return FridayWorkSchedule;

                case DayOfWeek.Saturday:
                    return SaturdayWorkSchedule;

                case DayOfWeek.Sunday:
                    return SundayWorkSchedule;

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Groups weekdays by the id of their daily work schedule. One schedule on Monday and
        /// Friday gives that id mapped to both days. Unassigned days are left out, so a schedule
        /// without any day assignment yields an empty dictionary. Day order follows
        /// EnumUtils.GetValues.
        /// </summary>
        public IDictionary<long, IList<DayOfWeek>> GetDayOfWeeksOfDailyWorkSchedules()
        {

            var dayOfWeeksPerDailyWorkSchedule = new Dictionary<long, IList<DayOfWeek>>();

            foreach (var weekday in EnumUtils.GetValues<DayOfWeek>())
            {
                var dailyWorkSchedule = GetWorkScheduleByWeekday(weekday);
                if (dailyWorkSchedule is null)
                {
                    continue;
                }

                if (!dayOfWeeksPerDailyWorkSchedule.ContainsKey(dailyWorkSchedule.Id))
                {
                    dayOfWeeksPerDailyWorkSchedule.Add(dailyWorkSchedule.Id, new List<DayOfWeek>());
                }

                dayOfWeeksPerDailyWorkSchedule[dailyWorkSchedule.Id].Add(weekday);
            }

            return dayOfWeeksPerDailyWorkSchedule;
        }


        public void AddDailyWorkSchedules()
        {
            var dailyWorkSchedulesToAdd = new[]
            {
                MondayWorkSchedule, TuesdayWorkSchedule, WednesdayWorkSchedule, ThursdayWorkSchedule,
                FridayWorkSchedule, SaturdayWorkSchedule, SundayWorkSchedule
            }.Where(x => x != null).ToList();
            AddDailyWorkSchedules(dailyWorkSchedulesToAdd);
        }

        public void AddDailyWorkSchedules(IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto> dailyWorkSchedulesToAdd)
        {
            // A null sequence is rejected. Entries are appended without removing duplicates.
            CheckUtils.EnsureNotNull(dailyWorkSchedulesToAdd);

            dailyWorkSchedules.AddRange(dailyWorkSchedulesToAdd);
        }

        /// <summary>
        ///     Equal method.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Weekday schedules are compared by Id only, not by content. The DailyWorkSchedules
            // list, IsDeletable, IsEditable, IsAssignedAnytimeToStaffViaContract and Validity are
            // not part of equality. ValidityPeriodPerWeekday must not be null on this instance.
            if (!(obj is WeeklyWorkScheduleDto))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = (WeeklyWorkScheduleDto)obj;

            return Id == other.Id &&
                   Number == other.Number &&
                   Name == other.Name &&
                   Description == other.Description &&
                   MondayWorkSchedule?.Id == other.MondayWorkSchedule?.Id &&
                   TuesdayWorkSchedule?.Id == other.TuesdayWorkSchedule?.Id &&
                   WednesdayWorkSchedule?.Id == other.WednesdayWorkSchedule?.Id &&
                   ThursdayWorkSchedule?.Id == other.ThursdayWorkSchedule?.Id &&
                   FridayWorkSchedule?.Id == other.FridayWorkSchedule?.Id &&
                   SaturdayWorkSchedule?.Id == other.SaturdayWorkSchedule?.Id &&
                   SundayWorkSchedule?.Id == other.SundayWorkSchedule?.Id &&
                   ValidityPeriodPerWeekday.Equals(other.ValidityPeriodPerWeekday);
        }

        /// <summary>
        ///     GetHashCode method.
        /// </summary>
        public override int GetHashCode()
        {
            // Covers the same fields as Equals, so equal objects hash alike, and an unassigned day
            // adds 0. Name, Description and ValidityPeriodPerWeekday must not be null, because the
            // ordinal comparer does not accept null.
            int hash = 11;

            hash += Id.GetHashCode() * 17;
            hash += Number.GetHashCode() * 17;
            hash += StringComparer.Ordinal.GetHashCode(Name) * 17;
            hash += StringComparer.Ordinal.GetHashCode(Description) * 17;
            hash += MondayWorkSchedule?.Id.GetHashCode() * 17 ?? 0;
            hash += TuesdayWorkSchedule?.Id.GetHashCode() * 17 ?? 0;
            hash += WednesdayWorkSchedule?.Id.GetHashCode() * 17 ?? 0;
            hash += ThursdayWorkSchedule?.Id.GetHashCode() * 17 ?? 0;
            hash += FridayWorkSchedule?.Id.GetHashCode() * 17 ?? 0;
            hash += SaturdayWorkSchedule?.Id.GetHashCode() * 17 ?? 0;
            hash += SundayWorkSchedule?.Id.GetHashCode() * 17 ?? 0;
            hash += ValidityPeriodPerWeekday.GetHashCode() * 17;

            return hash;
        }

        /// <summary>
        /// Converts current model to its DTO edit representation.
        /// </summary>
        public EditWeeklyWorkScheduleDto ToEditWeeklyWorkScheduleDto()
        {
            // Only the weekday schedule ids are carried over. The validity period is copied into a
            // new instance, so editing it does not change this object.
            return new EditWeeklyWorkScheduleDto()
            {
                Id = Id,
                Number = Number,
                Name = Name,
                Description = Description,
                
                MondayWorkScheduleId = MondayWorkScheduleId,
                TuesdayWorkScheduleId = TuesdayWorkScheduleId,
                WednesdayWorkScheduleId = WednesdayWorkScheduleId,
                ThursdayWorkScheduleId = ThursdayWorkScheduleId,
                FridayWorkScheduleId = FridayWorkScheduleId,
                SaturdayWorkScheduleId = SaturdayWorkScheduleId,
                SundayWorkScheduleId = SundayWorkScheduleId,
                
                ValidityPeriodPerWeekday = new ValidityPeriodPerWeekdayDto(ValidityPeriodPerWeekday),
            };
        }

        /// <summary>
        /// The weekday schedules and list entries are the same instances as in the source. Only the
        /// validity period is copied. The source's ValidityPeriodPerWeekday must not be null.
        /// Entries are appended to the list, which is still empty when this runs from the
        /// constructor.
        /// </summary>
        private void ImportDto(WeeklyWorkScheduleDto dto)
        {
            Id = dto.Id;
            Number = dto.Number;
            Name = dto.Name;
            Description = dto.Description;
            dailyWorkSchedules.AddRange(dto.DailyWorkSchedules);

            MondayWorkSchedule = dto.MondayWorkSchedule;
            TuesdayWorkSchedule = dto.TuesdayWorkSchedule;
            WednesdayWorkSchedule = dto.WednesdayWorkSchedule;
            ThursdayWorkSchedule = dto.ThursdayWorkSchedule;
            FridayWorkSchedule = dto.FridayWorkSchedule;
            SaturdayWorkSchedule = dto.SaturdayWorkSchedule;
            SundayWorkSchedule = dto.SundayWorkSchedule;

            ValidityPeriodPerWeekday = new ValidityPeriodPerWeekdayDto(dto.ValidityPeriodPerWeekday);
        }
    }

    /// <summary>
    /// Carries a changed weekly work schedule together with the kind of change.
    /// </summary>
    public class WeeklyWorkScheduleChangedEvent : DtoChangedEvent<WeeklyWorkScheduleDto>
    {
        public WeeklyWorkScheduleChangedEvent(ChangedEventType changedEvent, WeeklyWorkScheduleDto weeklyWorkSchedule) : base(changedEvent, weeklyWorkSchedule)
        {
        }
    }
}
