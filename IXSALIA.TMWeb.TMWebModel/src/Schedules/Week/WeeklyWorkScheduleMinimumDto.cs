/*
 * Holds the identity and text fields shared by weekly work schedules, with value equality over id,
 * number, name and description. The copy constructor takes only these four fields from a full
 * weekly work schedule.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Schedules.Week
{
    public class WeeklyWorkScheduleMinimumDto
    {

        /// <summary>
        /// Upper limit on the length of a name, exposed as a constant for callers to check against.
        /// </summary>
        public const int MaximalLengthOfName = 50;

        public WeeklyWorkScheduleMinimumDto()
        {
        }

        public WeeklyWorkScheduleMinimumDto(WeeklyWorkScheduleDto dto)
        {
            ImportDto(dto);
        }

        /// <summary>
        ///     Gets the id of the weekly work schedule.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        ///     Gets the number of the weekly work schedule.
        /// </summary>
        public long Number { get; set; }

        /// <summary>
        /// The empty default keeps StringComparer.Ordinal.GetHashCode, which throws on null,
        /// working on a freshly created instance.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        /// <summary>
        ///     Equal method.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The type test also rejects null before the reference check is reached.
            if (!(obj is WeeklyWorkScheduleMinimumDto))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = (WeeklyWorkScheduleMinimumDto)obj;

            return Id == other.Id &&
                   Number == other.Number &&
                   Name == other.Name &&
                   Description == other.Description;
        }

        /// <summary>
        ///     GetHashCode method.
        /// </summary>
        public override int GetHashCode()
        {
            // Adds each field's hash times 17 onto a seed of 11, and overflow wraps in the default
            // unchecked context. Equal objects give equal sums because the same four fields feed
            // both this method and Equals.
            int hash = 11;

            hash += Id.GetHashCode() * 17;
            hash += Number.GetHashCode() * 17;
            hash += StringComparer.Ordinal.GetHashCode(Name) * 17;
            hash += StringComparer.Ordinal.GetHashCode(Description) * 17;


            return hash;
        }

        private void ImportDto(WeeklyWorkScheduleDto dto)
        {
            Id = dto.Id;
            Number = dto.Number;
            Name = dto.Name;
            Description = dto.Description;
        }
    }
}
