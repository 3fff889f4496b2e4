using System;
using System.Diagnostics.CodeAnalysis;

namespace IXSALIA.TMWeb.TMWebModel.Holiday.Definition
{
    /// <summary>
    /// Entity which represents a holiday definition. It specifies the class of a holiday and the date on which the holiday occurs.
    /// The date is represented by a <see cref="HolidayDateDefinitionDto"/>, in which can be specified e. g. if the date is a concrete date and should occur
    /// every year, if the date depends on the cristian easter sunday etc.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HolidayDefinitionDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HolidayDefinitionDto"/> class.
        /// </summary>
        public HolidayDefinitionDto()
        {
            // A new definition always has a date definition, so readers never see a null
            // DateDefinition unless one is assigned later.
            DateDefinition = new HolidayDateDefinitionDto();
            Type = HolidayType.CustomHoliday;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HolidayDefinitionDto"/> class.
        /// </summary>
        /// <remarks>
        /// This is the copy constructor
        /// </remarks>
        /// <param name="holidayDefinition">
        /// The object whose property values are copied into this object.
        /// </param>
        public HolidayDefinitionDto(HolidayDefinitionDto holidayDefinition)
        {
            // IsPredefined, IsUsedInClosedTimeAccountTimeRange and RegionId are not copied, so a
            // copy has their default values.
            Id = holidayDefinition.Id;
            Name = holidayDefinition.Name;
            Type = holidayDefinition.Type;
            Appraisal = holidayDefinition.Appraisal;
            // The date definition is deep copied so that edits to the copy do not change the
            // source. When the source has none, DateDefinition stays null in the copy.
            if (holidayDefinition.DateDefinition != null)
            {
                DateDefinition = new HolidayDateDefinitionDto(holidayDefinition.DateDefinition);
            }
        }

        /// <summary>
        /// Unique identifier of HolidayDefinition
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// The type of holiday e. g. lower or upper saxony holiday, holiday regulation of an canton or custom holiday
        /// </summary>
        public HolidayType Type { get; set; }

        /// <summary>
        /// The name of the holiday e. g Schweizer Bundesfeiertag etc.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Entity which contains all information (type, month, day, first and last relevant year) to determine
        /// one or more dates which represent the holiday.
        /// </summary>
        public HolidayDateDefinitionDto DateDefinition { get; set; }

        /// <summary>
        /// The appraisal for working on a holiday e. g. NotCreditTheWorkingHours, CreditTheFullRegulatedWorkingHours,
        /// MaximumCreditHours5Hours etc.
        /// </summary>
        public HolidayAppraisal Appraisal { get; set; }

        /// <summary>
        /// Indicates whether the holiday definition is a predefined value. This flag
        /// is needed as a predefined holiday is not assigned to a holiday region yet.        
        /// </summary>
        public bool IsPredefined { get; set; }

        /// <summary>
        /// A null value means the usage has not been determined.
        /// </summary>
        public bool? IsUsedInClosedTimeAccountTimeRange { get; set; }

        /// <summary>
        /// This is the id of the holiday region the definition belongs to. Predefined definitions
        /// have no region assigned yet.
        /// </summary>
        public long RegionId {get;set;}
    }
}
