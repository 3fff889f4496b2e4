using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Holiday.Definition
{
    /// <summary>
    /// This event is raised when a holiday definition changes. It carries the earliest day from
    /// which calculations must be redone.
    /// </summary>
    public class HolidayDefinitionChangedEvent : DtoChangedEvent<HolidayDefinitionDto>
    {
        /// <summary>
        /// Gets the first relevant day of a change of a to calculation relevant property of a <see cref="HolidayDefinitionDto"/> object.
        /// </summary>
        /// <remarks>
        /// This property will be only set if a to calculation relevant 
        /// property of a <see cref="HolidayDefinitionDto"/> was changed.
        /// Basicly this property will be only set if the <see cref="HolidayDateDefinitionDto "/> property changed
        /// There are 5 different case were the property need to be set.
        /// - If the date of the <see cref="HolidayDateDefinitionDto.FirstRelevantYear"/> property
        ///    changed the property contains the old date of the <see cref="HolidayDateDefinitionDto.FirstRelevantYear"/> if the <see cref="HolidayDateType"/>  is a fixed date
        ///    otherwise it contains the first date of calculating values.
        /// - If the <see cref="HolidayDefinitionDto.DateDefinition"/> property
        ///    changed (directly over this Dto or by override the broken holiday definition history data) the property contains the old date of the <see cref="HolidayDateDefinitionDto.FirstRelevantYear"/> 
        ///    property if this date is valid otherwise it contains the first date of calculating values property.
        ///    If the start and end date changed the property contains the greater date when it valid.
        /// -If the date of the month or day property changed the firstRelevantTimeDate contains the greater date from old or new value.
        /// </remarks>
        public Date FirstDayOfRelevanceForCalculation { get; }

        /// <summary>
        /// This constructor is used for create or delete events. The caller supplies the
        /// recalculation start day.
        /// </summary>
        public HolidayDefinitionChangedEvent(ChangedEventType changedEvent, HolidayDefinitionDto holidayDefinition, Date firstDayOfRelevanceForCalculation) : base(changedEvent, holidayDefinition)
        {
            FirstDayOfRelevanceForCalculation = firstDayOfRelevanceForCalculation;
        }

        /// <summary>
        /// This constructor is used for updates with both the new and the old definition. The
        /// caller derives the recalculation start day from the differences between them.
        /// </summary>
        public HolidayDefinitionChangedEvent(HolidayDefinitionDto holidayDefinition, HolidayDefinitionDto oldHolidayDefinition, Date firstDayOfRelevanceForCalculation) : base(holidayDefinition, oldHolidayDefinition)
        {
            FirstDayOfRelevanceForCalculation = firstDayOfRelevanceForCalculation;
        }
    }
}
