/*
 * Declares holiday definition management and holiday lookup. Custom definitions are created one at
 * a time, and predefined ones in bulk for one region and a first year. Definitions can then be
 * queried, checked, edited and deleted, and observers receive batches of definition change events.
 * Dates are derived from a definition or a date type for a given year, and holidays are resolved
 * over date frames per region or per staff.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday
{
    public interface IHolidayCore : ITMWebObservable<IEnumerable<HolidayDefinitionChangedEvent>>
    {
        Task<HolidayDefinitionDto> CreateHolidayDefinitionForCustomHolidayAsync(HolidayDefinitionDto holidayDefinition, CancellationToken cancellationToken = default);
        /// <summary>
        /// firstRelevantYear is a plain int year, and the single holidayRegionId applies to every
        /// definition in the batch.
        /// </summary>
        Task<IEnumerable<HolidayDefinitionDto>> CreateHolidayDefinitionsForPredefinedHolidaysAsync(int firstRelevantYear, long holidayRegionId, IEnumerable<HolidayDefinitionDto> predefinedHolidaysToCreate, CancellationToken cancellationToken = default);
        /// <summary>
        /// The region id is optional and defaults to null; the ForRegions variant takes a
        /// collection of ids instead.
        /// </summary>
        Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsAsync(long? holidayRegionId = null, CancellationToken cancellationToken = default);
        Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsForRegionsAsync(IEnumerable<long> holidayRegionIds, CancellationToken cancellationToken = default);
        /// <summary>
        /// The day-based lookups take a month and a day but no year, and their region id defaults
        /// as well.
        /// </summary>
        Task<IEnumerable<HolidayDefinitionDto>> GetHolidayDefinitionsForDayAsync(int month, int day, long? holidayRegionId = default, CancellationToken cancellationToken = default);
        Task<HolidayDefinitionDto> GetHolidayDefinitionAsync(long id, CancellationToken cancellationToken = default);
        Task<bool> IsHolidayDefinitionAvailableForDayAsync(int month, int day, long? holidayRegionId = default, CancellationToken cancellationToken = default);
        Task<bool> IsHolidayDefinitionUsedInClosedTimeAccountTimeRangeAsync(HolidayDefinitionDto holidayDefinition, CancellationToken cancellationToken = default);
        Task<bool> IsAnyHolidayDefinitionExistingAsync(CancellationToken cancellationToken = default);
        Task<bool> IsAnyHolidayDefinitionInRegionExistingAsync(long holidayRegionId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns templates rather than definitions, scoped to one region.
        /// </summary>
        Task<IEnumerable<PredefinedHolidayDefinitionTemplateDto>> GetDefinitionsForUnusedPredefinedHolidaysAsync(long holidayRegionId, CancellationToken cancellationToken = default);
        Task<HolidayDefinitionDto> EditHolidayDefinitionAsync(HolidayDefinitionDto holidayDefinitionToEdit, CancellationToken cancellationToken = default);
        /// <summary>
        /// The region id is nullable but has no default, so callers must pass it explicitly, even
        /// when it is null.
        /// </summary>
        Task DeleteAllHolidayDefinitionsAsync(long? holidayRegionId, CancellationToken cancellationToken = default);
        Task<HolidayDefinitionDto> DeleteHolidayDefinitionAsync(long id, CancellationToken cancellationToken = default);
        /// <summary>
        /// Synchronous: it derives a Date from a HolidayDateType and a year, with no region or
        /// cancellation involved.
        /// </summary>
        Date CalculateDateForHolidayDateType(HolidayDateType holidayDateType, int year);
        Task<IEnumerable<HolidayOfStaffDto>> GetHolidaysOfStaffAndYearAsync(int year, long? holidayRegionId = null, CancellationToken cancellationToken = default);
        Task<IEnumerable<HolidayOfStaffDto>> GetHolidaysOfStaffAsync(IDateFrame workingDays, IEnumerable<long> staffIds, CancellationToken cancellationToken = default);
        /// <summary>
        /// Results are keyed by Date with a list per key, so one day of one staff member can hold
        /// several appraisals.
        /// </summary>
        Task<IDictionary<Date, IList<HolidayAppraisal>>> GetHolidayAppraisalsAsync(long staffId, IDateFrame workingDays, CancellationToken cancellationToken = default);
        /// <summary>
        /// Synchronous counterpart that works from a whole definition instead of a date type.
        /// </summary>
        Date GetDateForHolidayDefinitionInYear(HolidayDefinitionDto holidayDefinition, int year);
        /// <summary>
        /// Two overloads over the same date frame: one takes several region ids, the other one long
        /// id.
        /// </summary>
        Task<IEnumerable<HolidayDto>> GetHolidaysAsync(IDateFrame workingDays, IEnumerable<long> holidayRegionIds, CancellationToken cancellationToken = default);
        Task<IEnumerable<HolidayDto>> GetHolidaysAsync(IDateFrame workingDays, long holidayRegionId, CancellationToken cancellationToken = default);
    }
}
