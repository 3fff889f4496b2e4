using IXSALIA.TMWeb.TMWebModel.Absence;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Absence
{
    /// <summary>
    /// Contract for absence causes. When isActive is null, causes are returned regardless of
    /// status; otherwise only matching causes come back. Causes can be deactivated instead of
    /// deleted. IsAbsenceOfCauseExistentAsync reports whether any absence still uses a cause, which
    /// matters before deleting it. The abbreviation and name checks skip the cause with the
    /// excluded id, so an edit does not clash with itself.
    /// </summary>
    public interface IAbsenceCauseDataAccessor : IDisposable
    {
        /// <summary>
        /// Get the absence causes.
        /// </summary>
        /// <param name="isActive">If null, all causes are returned. Otherwise, only causes with the active property matching it are returned.</param>
        /// <param name="cancellationToken"></param>
        Task<IEnumerable<AbsenceCauseDto>> GetAbsenceCausesAsync(bool? isActive = null, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the absence cause with the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The absence cause is returned or null if it has not been found.</returns>
        Task<AbsenceCauseDto> GetAbsenceCauseAsync(long id, CancellationToken cancellationToken = default);


        /// <summary>
        /// Creates an absence cause in the database.
        /// </summary>
        /// <param name="absenceCauseToCreate"></param>
        Task<AbsenceCauseDto> CreateAbsenceCauseAsync(AbsenceCauseDto absenceCauseToCreate, CancellationToken cancellationToken = default);


        /// <summary>
        /// Deletes the absence cause in the database.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The deleted absence cause.</returns>
        Task<AbsenceCauseDto> DeleteAbsenceCauseAsync(long id, CancellationToken cancellationToken = default);


        /// <summary>
        /// Sets the active status of the absence cause in the database.
        /// </summary>
        /// <param name="absenceCauseId"></param>
        /// <param name="active"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>The edited absence cause.</returns>
        Task<AbsenceCauseDto> SetAbsenceCauseStatusAsync(long absenceCauseId, bool active, CancellationToken cancellationToken = default);


        /// <summary>
        /// Edits the absence cause in the database.
        /// </summary>
        /// <param name="absenceCauseWithEditedValues"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>The edited absence cause.</returns>
        Task<AbsenceCauseDto> EditAbsenceCauseAsync(AbsenceCauseDto absenceCauseWithEditedValues, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if the abbreviation for an absence cause is already used in the database.
        /// </summary>
        /// <param name="abbreviation"></param>
        /// <param name="excludedAbsenceCause"></param>
        Task<bool> IsAbbreviationForAbsenceCauseAlreadyUsedAsync(string abbreviation, long excludedAbsenceCause, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if the name for an absence cause is already used in the database.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="excludedAbsenceCause"></param>
        Task<bool> IsNameForAbsenceCauseAlreadyUsedAsync(string name, long excludedAbsenceCause, CancellationToken cancellationToken = default);


        /// <summary>
        /// Checks if any absence of the given cause exists.
        /// </summary>
        /// <param name="absenceCauseId"></param>
        /// <param name="cancellationToken"></param>
        Task<bool> IsAbsenceOfCauseExistentAsync(long absenceCauseId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks if any absence cause exists
        /// </summary>
        /// <param name="cancellationToken"></param>
        Task<bool> IsAnyAbsenceCauseExistingAsync(CancellationToken cancellationToken = default);
    }
}
