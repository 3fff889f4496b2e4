using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Contract for weekly work schedules and the daily schedules they contain. Both name-used and
    /// number-used checks exclude the schedule with the given id, so an edit does not clash with
    /// itself. The name check defaults that id to 0, while the number check has no default. Editing
    /// a weekly schedule also alters the daily schedules passed along with it, so callers must not
    /// reuse those objects on the assumption that they are unchanged. The overload taking ids has
    /// no cancellation token. Whether a schedule is assigned via a contract covers any time, not
    /// only the present, and GetContractsUsingWeeklyWorkScheduleAsync lists those contracts. A
    /// daily schedule can be checked for current use in a weekly schedule.
    /// GetWeeklyWorkScheduleOfDailyWorkScheduleAsync returns 0 instead of null when no owning
    /// weekly schedule exists.
    /// </summary>
    public interface IWeeklyWorkScheduleDataAccessor
    {
        /// <summary>
        /// Creates a weekly worklist in the database.
        /// </summary>
        /// <param name="createDto"></param>
        /// <returns>The created weekly worklist with its id from the database.</returns>
        Task<WeeklyWorkScheduleDto> CreateWeeklyWorkScheduleAsync(WeeklyWorkScheduleDto createDto, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets all available weekly worklists from the database.
        /// </summary>
        /// <returns>A Task containing an ienumerable containing all available weekly worklists from the database.</returns>
        Task<IEnumerable<WeeklyWorkScheduleDto>> GetWeeklyWorkSchedulesAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the weekly worklists with the given ids from the database.
        /// </summary>
        /// <param name="weeklyWorkScheduleIds"></param>
        Task<IEnumerable<WeeklyWorkScheduleDto>> GetWeeklyWorkSchedulesAsync(IEnumerable<long> weeklyWorkScheduleIds);


        /// <summary>
        /// Gets all available weekly worklists in a minimized version from the database.
        /// </summary>
        /// <returns>A Task containing an ienumerable containing all available minimized weekly worklists from the database.</returns>
        Task<IEnumerable<WeeklyWorkScheduleMinimumDto>> GetWeeklyWorkSchedulesMinimumAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the weekly worklist with the given id from the database.
        /// </summary>
        /// <param name="weeklyWorkScheduleId"></param>
        /// <returns>A Task containing the weekly worklist with the given id from the database.</returns>
        Task<WeeklyWorkScheduleDto> GetWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets all available daily worklists of the given weekly worklist when available.
        /// </summary>
        /// <param name="weeklyWorkScheduleId"></param>
        /// <returns>A Task containing an ienumerable containing all available daily worklists of the given weekly worklist.</returns>
        Task<IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto>> GetDailyWorkSchedulesOfWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Edits the weekly worklist in the database.
        /// </summary>
        /// <param name="weeklyWorkSchedule"></param>
        /// <returns>A Task containing the edited weekly worklist. Alters the given daily worklist!</returns>
        Task<WeeklyWorkScheduleDto> EditWeeklyWorkScheduleAsync(EditWeeklyWorkScheduleDto weeklyWorkSchedule, CancellationToken cancellationToken = default);


        /// <summary>
        /// Deletes the weekly worklist in the database.
        /// </summary>
        /// <param name="weeklyWorkScheduleId"></param>
        /// <returns>A Task containing the deleted weekly worklist.</returns>
        Task<WeeklyWorkScheduleDto> DeleteWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if the weekly worklist with the given id exists in the database.
        /// </summary>
        /// <param name="weeklyWorkScheduleId"></param>
        /// <returns>A Task containing true if the weekly worklist exists in the database. Otherwise it returns false.</returns>
        Task<bool> IsWeeklyWorkScheduleExistingAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if the name to the specified weekly worklist is already used in the database — neglect the entry with the gives weekly worklist id.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="weeklyWorkScheduleId"></param>
        /// <returns>A Task containing true if the specified name is already used by an weekly worklist except the weekly worklist with the given id.</returns>
        Task<bool> IsNameForWeeklyWorkScheduleAlreadyUsedAsync(string name, long weeklyWorkScheduleId = 0, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if the number for a weekly worklist is already used in the database — neglect the entry with the gives weekly worklist id.
        /// </summary>
        /// <param name="numberOfWeeklyWorkSchedule"></param>
        /// <param name="weeklyWorkScheduleId"></param>
        /// <returns>A Task containing true if the specified number is already used by an weekly worklist except the weekly worklist with the given id.</returns>
        Task<bool> IsNumberForWeeklyWorkScheduleAlreadyUsedAsync(long numberOfWeeklyWorkSchedule, long weeklyWorkScheduleId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if the weekly worklist with the given id is assigned to a staff member via a contract in the database.
        /// </summary>
        /// <param name="weeklyWorkScheduleId"></param>
        /// <returns>A Task containing true if there is a contract in the database that is using the weekly worklist with the given id. Otherwise it returns false.</returns>
        Task<bool> IsWeeklyWorkScheduleAssignedAnytimeToStaffViaContractAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets all available contracts that are using the weekly worklist with the given id in the database.
        /// </summary>
        /// <param name="weeklyWorkScheduleId"></param>
        /// <returns>A Task containing an ienumerable containing all available contracts that are using the weekly worklist with the given id.</returns>
        Task<IEnumerable<MinimumContractDto>> GetContractsUsingWeeklyWorkScheduleAsync(long weeklyWorkScheduleId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Creates a daily worklist in the database.
        /// </summary>
        /// <param name="dailyWorkSchedule"></param>
        /// <returns>A Task containing the created daily worklist with its id from the database.</returns>
        Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> CreateDailyWorkScheduleAsync(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets all available daily worklists from the database.
        /// </summary>
        /// <returns>A Task containing an ienumerable containing all available daily worklists from the database.</returns>
        Task<IEnumerable<DailyWorkScheduleOfWeeklyWorkScheduleDto>> GetDailyWorkSchedulesAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the daily worklist with the given id from the database.
        /// </summary>
        /// <returns>A Task containing the requested daily worklist with the given id from the database.</returns>
        Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> GetDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Edits the daily worklist in the database.
        /// </summary>
        /// <param name="dailyWorkSchedule"></param>
        /// <returns>A Task containing the edited daily worklist with its id from the database.</returns>
        Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> EditDailyWorkScheduleAsync(DailyWorkScheduleOfWeeklyWorkScheduleDto dailyWorkSchedule, CancellationToken cancellationToken = default);


        /// <summary>
        /// Deletes the daily worklist in the database.
        /// </summary>
        /// <param name="dailyWorkScheduleId"></param>
        /// <returns>A Task containing the delete daily worklist.</returns>
        Task<DailyWorkScheduleOfWeeklyWorkScheduleDto> DeleteDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks if the daily worklist with the given id exists in the database.
        /// </summary>
        /// <param name="dailyWorkScheduleId"></param>
        /// <returns>A Task containing true if the daily worklist exists in the database. Otherwise it returns false.</returns>
        Task<bool> IsDailyWorkScheduleExistingAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if the given daily worklist is currently used in a weekly worklist.
        /// </summary>
        /// <param name="dailyWorkScheduleId"></param>
        Task<bool> IsDailyWorkScheduleCurrentlyUsedInWeeklyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the id of the weekly worklist in which the daily worklists are located.
        /// </summary>
        /// <param name="dailyWorkScheduleId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Found id of the weekly worklist. Otherwise zero.</returns>
        Task<long> GetWeeklyWorkScheduleOfDailyWorkScheduleAsync(long dailyWorkScheduleId, CancellationToken cancellationToken = default);

    }
}
