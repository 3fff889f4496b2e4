/*
 * Reads and writes the first stored software update information record, with its releases, and
 * each user's last dismissed date for it. Loading and saving that record go through one static
 * semaphore shared by all instances, so a read never overlaps a save-or-create within the process.
 * Reads load untracked, while the save loads tracked so that changes from the DTO are written.
 * Per-user dismissed dates are read untracked and inserted or updated by user id without taking
 * the lock.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Information;
using IXSALIA.TMWeb.TMWebModel.Information;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    ///     Implements the <see cref="ISoftwareInformationDatabaseAccessor" /> to provide access to the software information
    ///     data in the database
    /// </summary>
    public class SoftwareInformationDatabaseAccessor : BaseDataAccessor, ISoftwareInformationDatabaseAccessor
    {
        /// <summary>
        /// Static with an initial count of 1, so only one caller across all accessor instances
        /// holds it at a time.
        /// </summary>
        private static readonly SemaphoreSlim locker = new SemaphoreSlim(1);

        /// <summary>
        ///     Initializes a new instance of the <see cref="SoftwareInformationDatabaseAccessor" /> class
        /// </summary>
        /// <param name="entities">Repository for accessing the data with entity framework</param>
        public SoftwareInformationDatabaseAccessor(TMWebEntities entities) : base(entities)
        {
        }

        #region Implementation of ISoftwareInformationDatabaseAccessor

        /// <inheritdoc />
        public async Task<SoftwareUpdateInformationDto> GetCurrentSoftwareUpdateInformationAsync(
            CancellationToken cancellationToken = default)
        {
            // Untracked read under the lock; if no row exists the entity is null and the method
            // returns null.
            SoftwareUpdateInformation entity = await GetEntityWithLockAsync(true, cancellationToken);

            return entity?.ToDto();
        }

        /// <inheritdoc />
        public async Task<SoftwareUpdateInformationDto> SaveCurrentSoftwareUpdateInformationAsync(
            SoftwareUpdateInformationDto softwareUpdateInformationDto,
            CancellationToken cancellationToken = default)
        {
            // Awaited before the try, so Release only runs after the semaphore was actually
            // acquired; cancellation while waiting throws without releasing.
            await locker.WaitAsync(cancellationToken);

            try
            {
                // Loaded with tracking so that the changes ImportFromDto makes are picked up by
                // SaveChangesAsync.
                SoftwareUpdateInformation entity = await GetEntityAsync(false, cancellationToken);

                // The first save creates the row and later saves update it; the lock keeps two
                // concurrent first saves in this process from both adding one.
                if (entity is null)
                {
                    entity = new SoftwareUpdateInformation();
                    Entities.SoftwareUpdateInformation.Add(entity);
                }

                entity.ImportFromDto(softwareUpdateInformationDto);
                await Entities.SaveChangesAsync(cancellationToken);
                return entity.ToDto();
            }
            finally
            {
                locker.Release();
            }
        }

        /// <inheritdoc />
        public async Task<Date?> GetSoftwareUpdateInformationLastDismissedDateAsync(long userId,
            CancellationToken cancellationToken)
        {
            // Returns null when the user has no row or no dismissed date stored.
            SoftwareUpdateInformationUserData
                userData = await
                    Entities.SoftwareUpdateInformationUserData.AsNoTracking()
                        .FirstOrDefaultAsync(data => data.UserId == userId, cancellationToken);

            return userData?.DismissedUpdateInformationDate?.ToItensoDate();
        }

        /// <inheritdoc />
        public async Task<Date?> SetSoftwareUpdateInformationLastDismissedDateAsync(long userId,
            Date? dismissedDate,
            CancellationToken cancellationToken)
        {
            SoftwareUpdateInformationUserData
                userData = await
                    Entities.SoftwareUpdateInformationUserData
                        .FirstOrDefaultAsync(data => data.UserId == userId, cancellationToken);

            // Users without a row get one created, so this acts as an insert or update keyed by
            // user id.
            if (userData is null)
            {
                userData = new SoftwareUpdateInformationUserData {UserId = userId};
                Entities.SoftwareUpdateInformationUserData.Add(userData);
            }

            // A null dismissedDate stores null, which clears the dismissal.
            userData.DismissedUpdateInformationDate = dismissedDate?.DateTime;
            userData.Updated = DateTime.Now;

            await Entities.SaveChangesAsync(cancellationToken);

            // Converts the stored DateTime back, so the caller sees the persisted value.
            return userData?.DismissedUpdateInformationDate?.ToItensoDate();
        }

        #endregion

        private async Task<SoftwareUpdateInformation> GetEntityWithLockAsync(bool asNoTracking,
            CancellationToken cancellationToken = default)
        {
            await locker.WaitAsync(cancellationToken);

            try
            {
                return await GetEntityAsync(asNoTracking, cancellationToken);
            }
            finally
            {
                locker.Release();
            }
        }

        private async Task<SoftwareUpdateInformation> GetEntityAsync(bool asNoTracking,
            CancellationToken cancellationToken)
        {
            IQueryable<SoftwareUpdateInformation> query = Entities.SoftwareUpdateInformation
                .Include(information => information.Releases);

            // Callers that only read pass true; the save path passes false.
            if (asNoTracking)
            {
                query = query.AsNoTracking();
            }

            // No ordering is applied, so this returns whichever row the query yields first, or
            // null when the table is empty.
            return await query.FirstOrDefaultAsync(cancellationToken);
        }
    }
}
