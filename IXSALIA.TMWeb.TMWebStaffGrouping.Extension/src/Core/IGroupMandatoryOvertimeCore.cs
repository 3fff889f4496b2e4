using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
    /// <summary>
    /// Group mandatory overtime operations; observers receive change events as an enumerable batch,
    /// unlike the list used by group absences.
    /// </summary>
    public interface IGroupMandatoryOvertimeCore :
        IGroupMandatoryOvertimeCoreBase, ITMWebObservable<IEnumerable<GroupMandatoryOvertimeChangedEvent>>
    {
        /// <summary>
        /// Creates a <see cref="GroupMandatoryOvertimeDto"/> asynchronously.
        /// </summary>
        /// <param name="createDto">data transfer object on which the creation is based on.</param>
        /// <param name="cancellationToken">a token that cancels the operation.</param>
        /// <returns>the created group mandatory overtime.</returns>
        Task<GroupMandatoryOvertimeDto> CreateMandatoryOvertimeAsync(CreateGroupMandatoryOvertimeDto createDto,
            CancellationToken cancellationToken = default);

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
        /// Edits a <see cref="GroupMandatoryOvertimeDto"/> asynchronously.
        /// </summary>
        /// <param name="editDto">data transfer object on which the edit is based on.</param>
        /// <param name="cancellationToken">a token that cancels the operation.</param>
        /// <returns>the edited group mandatory overtime.</returns>
        Task<GroupMandatoryOvertimeDto> EditMandatoryOvertimeAsync(EditGroupMandatoryOvertimeDto editDto,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes a <see cref="GroupMandatoryOvertimeDto"/> asynchronously.
        /// </summary>
        /// <param name="groupMandatoryOvertimeId">the id of the group mandatory overtime that should be deleted.</param>
        /// <param name="cancellationToken">a token that cancels the operation.</param>
        /// <returns>the deleted group mandatory overtime.</returns>
        Task<GroupMandatoryOvertimeDto> DeleteMandatoryOvertimeAsync(long groupMandatoryOvertimeId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines the editability of the group mandatory overtime having the id <see cref="mandatoryOvertimeId"/> asynchronously.
        /// </summary>
        /// <param name="mandatoryOvertimeId">id of the group mandatory overtime.</param>
        /// <param name="cancellationToken">a token that cancels the operation.</param>
        /// <returns>an editability decision with the appropriate reason.</returns>
        Task<ObjectManipulabilityDto> GetMandatoryOvertimeEditabilityWithReasonsAsync(long mandatoryOvertimeId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines the removability of the group mandatory overtime having the id <see cref="mandatoryOvertimeId"/> asynchronously.
        /// </summary>
        /// <param name="mandatoryOvertimeId">id of the group mandatory overtime.</param>
        /// <param name="cancellationToken">a token that cancels the operation.</param>
        /// <returns>an removability decision with the appropriate reason.</returns>
        Task<ObjectManipulabilityDto> GetMandatoryOvertimeRemovabilityWithReasonsAsync(long mandatoryOvertimeId,
            CancellationToken cancellationToken = default);
    }
}
