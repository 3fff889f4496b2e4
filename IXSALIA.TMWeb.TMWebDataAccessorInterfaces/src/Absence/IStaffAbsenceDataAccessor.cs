using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Absence;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Absence
{
    /// <summary>
    /// Contract for staff absences, filtered by date frames rather than time frames.
    /// GetAbsencesInIntervalAsync has two overloads: one takes a single optional staff id, the
    /// other a collection of staff ids. GetAbsenceAsync returns null when the id is not found.
    /// Delete and edit return the affected absence.
    /// </summary>
    public interface IStaffAbsenceDataAccessor : IDisposable
    {
        /// <summary>
        /// Gets all absences.
        /// </summary>
        /// <param name="cancellationToken"></param>
        Task<IEnumerable<StaffAbsenceDto>> GetAllAbsencesAsync(CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the absence in an interval. Optional: Only absences of the given staff member are returned.
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="staffId"></param>
        /// <param name="cancellationToken"></param>
        Task<IEnumerable<StaffAbsenceDto>> GetAbsencesInIntervalAsync(IDateFrame interval, long? staffId = null, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the absence in an interval. Optional: Only absences of the given staff members are returned.
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="staffIds"></param>
        /// <param name="cancellationToken"></param>
        Task<IEnumerable<StaffAbsenceDto>> GetAbsencesInIntervalAsync(IDateFrame interval, IEnumerable<long> staffIds, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets all absences of the given absence cause.
        /// </summary>
        /// <param name="absenceCauseId"></param>
        /// <param name="cancellationToken"></param>
        Task<IEnumerable<StaffAbsenceDto>> GetAllAbsencesOfCauseAsync(long absenceCauseId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the absence with the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The absence is returned or null if it has not been found.</returns>
        Task<StaffAbsenceDto> GetAbsenceAsync(long id, CancellationToken cancellationToken = default);


        /// <summary>
        /// Creates an absence in the database.
        /// </summary>
        /// <param name="absenceToCreate"></param>
        Task<StaffAbsenceDto> CreateAbsenceAsync(StaffAbsenceDto absenceToCreate, CancellationToken cancellationToken = default);


        /// <summary>
        /// Deletes the absence in the database.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The deleted absence.</returns>
        Task<StaffAbsenceDto> DeleteAbsenceAsync(long id, CancellationToken cancellationToken = default);


        /// <summary>
        /// Edits the absence in the database.
        /// </summary>
        /// <param name="absenceWithEditedValues"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>The edited absence.</returns>
        Task<StaffAbsenceDto> EditAbsenceAsync(StaffAbsenceDto absenceWithEditedValues, CancellationToken cancellationToken = default);
    }
}
