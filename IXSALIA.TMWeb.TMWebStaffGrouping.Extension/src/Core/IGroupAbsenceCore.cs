/*
 * Declares the service contract for group absences: queries by month, day, date range or staff
 * group, plus lookup, create, edit and delete by id. Every method is asynchronous and takes an
 * optional cancellation token. The interface is also an observable of lists of
 * GroupAbsenceChangedEvent, so each notification carries a list of change events.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
    public interface IGroupAbsenceCore : IGroupAbsenceCoreBase, ITMWebObservable<IList<GroupAbsenceChangedEvent>>
    {
        Task<System.Collections.Generic.IEnumerable<GroupAbsenceDto>> GetAllAbsencesInMonthAsync(int year, int month,
            CancellationToken cancellationToken = default);

        Task<System.Collections.Generic.IEnumerable<GroupAbsenceDto>> GetAllAbsencesAtDayAsync(Date day,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// The optional staffGroupId makes this the only range query in the contract; the per-group
        /// month and day queries below take the id as a required first argument instead.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<GroupAbsenceDto>> GetAbsencesBetweenDaysAsync(Date from, Date to,
            long? staffGroupId = null, CancellationToken cancellationToken = default);

        Task<System.Collections.Generic.IEnumerable<GroupAbsenceDto>> GetAbsencesOfStaffGroupInMonthAsync(
            long staffGroupId, int year, int month, CancellationToken cancellationToken = default);

        Task<System.Collections.Generic.IEnumerable<GroupAbsenceDto>> GetAbsencesOfStaffGroupAtDayAsync(
            long staffGroupId, Date day, CancellationToken cancellationToken = default);

        Task<GroupAbsenceDto> GetAbsenceAsync(long id, CancellationToken cancellationToken = default);
        Task<GroupAbsenceDto> CreateAbsenceAsync(GroupAbsenceDto absenceToCreate, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike CreateAbsenceAsync, which takes a whole GroupAbsenceDto, this takes only the
        /// group, the cause and the first and last day. The remaining fields of the returned
        /// absence are left to the implementation.
        /// </summary>
        Task<GroupAbsenceDto> CreateAbsenceWithDefaultValuesAsync(long staffGroupId, long absenceCauseId,
            Date firstDayOfAbsence, Date lastDayOfAbsence, CancellationToken cancellationToken = default);

        Task<GroupAbsenceDto> DeleteAbsenceAsync(long id, CancellationToken cancellationToken = default);
        Task<GroupAbsenceDto> EditAbsenceAsync(GroupAbsenceDto absenceWithEditedValues,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes a staff group id, not an absence id.
        /// </summary>
        Task<bool> IsAbsenceExistentAsync(long staffGroupId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Both checks take a group absence id. They return an ObjectManipulabilityDto, which
        /// carries the decision together with its reasons rather than a bare bool.
        /// </summary>
        Task<ObjectManipulabilityDto> GetGroupAbsenceEditabilityWithReasonsAsync(long groupAbsenceId, CancellationToken cancellationToken = default);
        Task<ObjectManipulabilityDto> GetGroupAbsenceRemovabilityWithReasonsAsync(long groupAbsenceId, CancellationToken cancellationToken = default);
    }
}
