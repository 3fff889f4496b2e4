/*
 * Declares the storage-level contract for group absences, with the same query, create, edit and
 * delete shapes as the core service. It has no observable, no default-value creation and no
 * editability or removability checks. It adds an unfiltered GetAllAbsencesAsync and a lookup from
 * an absence id to its staff group id.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor
{
    public interface IGroupAbsenceDataAccessor
    {
        Task<IEnumerable<GroupAbsenceDto>> GetAllAbsencesAsync(CancellationToken cancellationToken = default);

        Task<IEnumerable<GroupAbsenceDto>> GetAllAbsencesInMonthAsync(int year, int month,
            CancellationToken cancellationToken = default);

        Task<IEnumerable<GroupAbsenceDto>> GetAllAbsencesAtDayAsync(Date day,
            CancellationToken cancellationToken = default);

        Task<IEnumerable<GroupAbsenceDto>> GetAbsencesBetweenDaysAsync(Date from, Date to, long? staffGroupId = null, CancellationToken cancellationToken = default);

        Task<IEnumerable<GroupAbsenceDto>> GetAbsencesOfStaffGroupInMonthAsync(long staffGroupId, int year, int month,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// This method is named GetAllAbsencesOfStaffGroupAtDayAsync here, while the matching core
        /// method is GetAbsencesOfStaffGroupAtDayAsync, so a search by one name misses the other.
        /// </summary>
        Task<IEnumerable<GroupAbsenceDto>> GetAllAbsencesOfStaffGroupAtDayAsync(long staffGroupId, Date day,
            CancellationToken cancellationToken = default);

        Task<GroupAbsenceDto> GetAbsenceAsync(long id, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns only the owning staff group's id for a group absence id, as a plain long rather
        /// than a whole GroupAbsenceDto.
        /// </summary>
        Task<long> GetStaffGroupIdOfGroupAbsenceAsync(long groupAbsenceId, CancellationToken cancellationToken = default);

        Task<GroupAbsenceDto> CreateAbsenceAsync(GroupAbsenceDto absenceToCreate,
            CancellationToken cancellationToken = default);

        Task<GroupAbsenceDto> DeleteAbsenceAsync(long id, CancellationToken cancellationToken = default);

        Task<GroupAbsenceDto> EditAbsenceAsync(GroupAbsenceDto absenceWithEditedValues,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Like the core method of the same name, this takes a staff group id, not an absence id.
        /// </summary>
        Task<bool> IsAbsenceExistentAsync(long staffGroupId, CancellationToken cancellationToken = default);
    }
}
