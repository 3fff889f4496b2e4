using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Holiday.Definition
{
    /// <summary>
    /// The entity which contains all information to determine a date for a holiday, if the <see cref="DateType"/>
    /// property is equal to <see cref="HolidayDateType.Date"/>.
    /// At the date given by the properties <see cref="Day"/>, <see cref="Month"/>, the holiday should be applied in one or in a range of years.
    /// The range can specified by using the properties <see cref="FirstRelevantYear"/> and <see cref="LastRelevantYear"/>.
    /// If the <see cref="LastRelevantYear"/> is null, the holiday is back-dated until the <see cref="FirstRelevantYear"/> and the holiday is never ending applied from
    /// the year of the <see cref="FirstRelevantYear"/> onwards without an end.
    /// </summary>
    public class HolidayDateDefinitionDto : IEquatable<HolidayDateDefinitionDto>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HolidayDateDefinitionDto"/> class.
        /// </summary>
        public HolidayDateDefinitionDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HolidayDateDefinitionDto"/> class.
        /// </summary>
        /// <remarks>
        /// This is the copy constructor
        /// </remarks>
        /// <param name="holidayDateDefinition">
        /// The object whose property values are copied into this object.
        /// </param>
        public HolidayDateDefinitionDto(HolidayDateDefinitionDto holidayDateDefinition)
        {
            // All members are value types, so this copy shares no state with the source.
            DateType = holidayDateDefinition.DateType;
            Month = holidayDateDefinition.Month;
            Day = holidayDateDefinition.Day;
            FirstRelevantYear = holidayDateDefinition.FirstRelevantYear;
            LastRelevantYear = holidayDateDefinition.LastRelevantYear;
        }

        /// <summary>
        /// Indicating how the <see cref="HolidayDateDefinitionDto"/> should be interpreted (exact date,
        /// relative date to cristian easter sunday etc.).
        /// </summary>
        public HolidayDateType DateType { get; set; }

        /// <summary>
        /// The number of the month on which the holiday occurs at this year.
        /// This is only relevant if <see cref="DateType"/>  is equal to <see cref="HolidayDateType.Date"/>.
        /// </summary>
        public int Month { get; set; }

        /// <summary>
        /// The number of the day of the month on which the holiday occurs at this year.
        /// This is only relevant if <see cref="DateType"/>  is equal to <see cref="HolidayDateType.Date"/>.
        /// The <see cref="Month"/> and day of month combination is always applied to each year in the range
        /// specified by the properties <see cref="FirstRelevantYear"/> and <see cref="LastRelevantYear"/>.
        /// </summary>
        public int Day { get; set; }

        /// <summary>
        /// The year from which the holiday should be applied from.
        /// This is only relevant if <see cref="DateType"/>  is equal to <see cref="HolidayDateType.Date"/>.
        /// If the value of the property <see cref="LastRelevantYear"/> is equal to null, the holiday is back-dated until
        /// the year of the value of the property <see cref="FirstRelevantYear"/> and is never ending applied.
        /// The <see cref="Month"/> and day of month combination is always applied to each year specified by the properties
        /// <see cref="FirstRelevantYear"/> and <see cref="LastRelevantYear"/>.
        /// </summary>
        public int FirstRelevantYear { get; set; }

        /// <summary>
        /// The year until which the holiday should be applied.
        /// This is only relevant if <see cref="DateType"/>  is equal to <see cref="HolidayDateType.Date"/>.
        /// If this property has the value null, the holiday should be always applied the holiday from the year
        /// given at the property <see cref="FirstRelevantYear"/>.
        /// The <see cref="Month"/> and day of month combination is always applied to each year specified by the properties
        /// <see cref="FirstRelevantYear"/> and <see cref="LastRelevantYear"/>.
        /// </summary>
        public int? LastRelevantYear { get; set; }

        /// <summary>
        /// Equality compares all five date fields, including the ones that are irrelevant for
        /// non-fixed date types. Two definitions that differ only in those fields are therefore not
        /// equal.
        /// </summary>
        public bool Equals(HolidayDateDefinitionDto? other)
        {
            return other != null
                   && DateType == other.DateType
                   && FirstRelevantYear == other.FirstRelevantYear
                   && LastRelevantYear == other.LastRelevantYear
                   && Month == other.Month
                   && Day == other.Day;
        }

        /// <summary>
        /// Any other type or null compares as unequal. A derived instance is compared through the
        /// typed Equals.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj is not HolidayDateDefinitionDto holidayDateDefinition)
            {
                return false;
            }

            return Equals(holidayDateDefinition);
        }

        /// <summary>
        /// The hash covers the same fields as Equals, so equal instances give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // Every field is weighted by the same factor of 17. This makes the hash
                // order-independent, so Month 3 with Day 5 hashes the same as Month 5 with Day 3.
                int hash = 0;
                hash += DateType.GetHashCode() * 17;
                hash += FirstRelevantYear.GetHashCode() * 17;
                // A null LastRelevantYear contributes 0 to the hash.
                hash += LastRelevantYear.GetHashCode() * 17;
                hash += Month.GetHashCode() * 17;
                hash += Day.GetHashCode() * 17;
                return hash;
            }
        }
    }
}
