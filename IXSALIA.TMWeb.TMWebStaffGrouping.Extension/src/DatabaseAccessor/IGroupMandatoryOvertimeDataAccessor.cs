using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor
{
    /// <summary>
    /// Storage access for group mandatory overtime; apart from the calculation query these methods
    /// are synchronous, while the core wraps create, edit and delete in async calls.
    /// </summary>
    public interface IGroupMandatoryOvertimeDataAccessor
    {
        /// <summary>
        /// Creates a <see cref="GroupMandatoryOvertimeDto"/>.
        /// </summary>
        /// <param name="createDto">data transfer object on which the creation is based on.</param>
        /// <returns>the created group mandatory overtime.</returns>
        GroupMandatoryOvertimeDto CreateMandatoryOvertime(CreateGroupMandatoryOvertimeDto createDto);

        /// <summary>
        /// Retrieves a <see cref="GroupMandatoryOvertimeDto"/>.
        /// </summary>
        /// <param name="mandatoryOvertimeId">id of the mandatory overtime in question.</param>
        /// <returns>corresponding mandatory overtime.</returns>
        GroupMandatoryOvertimeDto GetMandatoryOvertime(long mandatoryOvertimeId);

        /// <summary>
        /// Retrieves all <see cref="GroupMandatoryOvertimeDto"/> existing in <see cref="year"/>.
        /// </summary>
        /// <param name="year">the year with which the retrieval should be restricted.</param>
        /// <returns>all group mandatory overtimes ordered using the <see cref="GroupMandatoryOvertimeDto.DateAndTimeSorting"/>.</returns>
        IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(Eq3Year year);

        /// <summary>
        /// Retrieves all <see cref="GroupMandatoryOvertimeDto"/> existing in <see cref="yearMonth"/>.
        /// </summary>
        /// <param name="year">the year in which the retrieval should be restricted.</param>
        /// <param name="yearMonth">the year month with which the retrieval should be restricted.</param>
        /// <returns>all group mandatory overtimes ordered using the <see cref="GroupMandatoryOvertimeDto.DateAndTimeSorting"/>.</returns>
        IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(Eq3Year year, YearMonth yearMonth);

        /// <summary>
        /// Retrieves all <see cref="GroupMandatoryOvertimeDto"/> existing on <see cref="date"/>.
        /// </summary>
        /// <param name="date">the date with which the retrieval should be restricted.</param>
        /// <returns>all group mandatory overtimes ordered using the <see cref="GroupMandatoryOvertimeDto.DateAndTimeSorting"/>.</returns>
        IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(Date date);

        /// <summary>
        /// Retrieves all <see cref="GroupMandatoryOvertimeDto"/> existing in <see cref="year"/> whose staff group has the id
        /// <see cref="staffGroupId"/>.
        /// </summary>
        /// <param name="staffGroupId">only retrieve group mandatory overtimes affecting this staff group.</param>
        /// <param name="year">the year in which the retrieval should be restricted.</param>
        /// <returns>all group mandatory overtimes ordered using the <see cref="GroupMandatoryOvertimeDto.DateAndTimeSorting"/>.</returns>
        IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(long staffGroupId, Eq3Year year);

        /// <summary>
        /// Retrieves all <see cref="GroupMandatoryOvertimeDto"/> existing in <see cref="yearMonth"/> whose staff group has the id
        /// <see cref="staffGroupId"/>.
        /// </summary>
        /// <param name="staffGroupId">only retrieve group mandatory overtimes affecting this staff group.</param>
        /// <param name="year">the year in which the retrieval should be restricted.</param>
        /// <param name="yearMonth">the year month in which the retrieval should be restricted.</param>
        /// <returns>all group mandatory overtimes ordered using the <see cref="GroupMandatoryOvertimeDto.DateAndTimeSorting"/>.</returns>
        IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(long staffGroupId, Eq3Year year, YearMonth yearMonth);

        /// <summary>
        /// Retrieves all <see cref="GroupMandatoryOvertimeDto"/> existing on <see cref="date"/> whose staff group has the id
        /// <see cref="staffGroupId"/>.
        /// </summary>
        /// <param name="staffGroupId">only retrieve group mandatory overtimes affecting this staff group.</param>
        /// <param name="date">the date in which the retrieval should be restricted.</param>
        /// <returns>all group mandatory overtimes ordered using the <see cref="GroupMandatoryOvertimeDto.DateAndTimeSorting"/>.</returns>
        IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(long staffGroupId, Date date);

        /// <summary>
        /// Retrieves the staff group id of a group mandatory overtime.
        /// </summary>
        /// <param name="mandatoryOvertimeId">the id of the group mandatory overtime.</param>
        /// <returns>the staff group id.</returns>
        long GetStaffGroupIdOfMandatoryOvertime(long mandatoryOvertimeId);

        /// <summary>
        /// Retrieves the group mandatory overtimes that are valid during the calculation (in the given <see cref="workingDays"/>).
        /// </summary>
        /// <param name="staffGroupIds">staff group ids.</param>
        /// <param name="workingDays">days which are connected with the group mandatory overtimes.</param>
        /// <param name="cancellationToken">the token to cancel this asynchronous operation.</param>
        /// <returns>calculation group mandatory overtimes.</returns>
        Task<IEnumerable<CalculationGroupMandatoryOvertimeDto>> GetCalculationMandatoryOvertimesAsync(
            IEnumerable<long> staffGroupIds, IDateFrame workingDays, CancellationToken cancellationToken = default);

        /// <summary>
        /// Edits a <see cref="GroupMandatoryOvertimeDto"/>.
        /// </summary>
        /// <param name="editDto">data transfer object on which the edit is based on.</param>
        /// <returns>the edited group mandatory overtime.</returns>
        GroupMandatoryOvertimeDto EditMandatoryOvertime(EditGroupMandatoryOvertimeDto editDto);

        /// <summary>
        /// Deletes a <see cref="GroupMandatoryOvertimeDto"/>.
        /// </summary>
        /// <param name="groupMandatoryOvertimeId">the id of the group mandatory overtime that should be deleted.</param>
        /// <returns>the deleted group mandatory overtime.</returns>
        GroupMandatoryOvertimeDto DeleteMandatoryOvertime(long groupMandatoryOvertimeId);
    }
}
