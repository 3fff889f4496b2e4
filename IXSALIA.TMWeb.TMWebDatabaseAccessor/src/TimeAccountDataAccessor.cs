/*
 * Reads and updates each staff member's time account settings through the shared Entities context,
 * creating any missing settings rows on demand. Every public getter and the closing-date update go
 * through GetOrCreateTimeAccountSettingsAsync, which loads existing rows, adds and saves a row for
 * each requested staff id that has none, and checks the ids before rethrowing if that save fails.
 * IsContractAssignedDuringClosedTimeAccount and GetLatestClosingDate build queries on
 * GetRelevantTimeAccountSettings, which keeps only settings whose staff still exists, and run them
 * in the database.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebModel.TimeAccount;
using System;
using System.Data.Entity;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.Library.Utils.Common;
using System.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    /// Encapsulates the access to the database for time account related data.
    /// </summary>
    public class TimeAccountDataAccessor : BaseDataAccessor, ITimeAccountDataAccessor
    {
        #region Constructors

        public TimeAccountDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Getting settings can write: a missing row is created and saved before the DTO is
        /// returned.
        /// </summary>
        public async Task<TimeAccountSettingsDto> GetTimeAccountSettingsOfStaffAsync(long staffId, CancellationToken cancellationToken = default)
        {
            var timeAccountSettings = await GetOrCreateTimeAccountSettingsAsync(staffId, cancellationToken);
            return timeAccountSettings.ToDto();
        }

        /// <summary>
        /// Results are not in input order: loaded rows come first in database order, then new rows
        /// in the order their ids were requested.
        /// </summary>
        public async Task<IEnumerable<TimeAccountSettingsDto>> GetTimeAccountSettingsOfStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            var timeAccountSettings = await GetOrCreateTimeAccountSettingsAsync(staffIds, cancellationToken);
            return timeAccountSettings.Select((TimeAccountSettings entity) => entity.ToDto()).ToList();
        }

        public async Task<IEnumerable<TimeAccountSettingsDto>> GetTimeAccountSettingsOfAllStaffAsync(CancellationToken cancellationToken = default)
        {
            // Runs synchronously and loads every staff id, so settings are created for all staff
            // who lack them.
            var allStaffIds = Entities.Staff.Select(x => x.Id).ToList();
            var timeAccountSettings = await GetOrCreateTimeAccountSettingsAsync(allStaffIds, cancellationToken);
            return timeAccountSettings.Select((TimeAccountSettings entity) => entity.ToDto()).ToList();
        }

        public async Task<TimeAccountSettingsDto> UpdateClosingDateOfTimeAccountOfStaffAsync(long staffId, Itenso.TimePeriod.Date? closingDate, CancellationToken cancellationToken = default)
        {
            var entity = await GetOrCreateTimeAccountSettingsAsync(staffId, cancellationToken);

            // A null closingDate clears the stored closing date; otherwise the Date's DateTime is
            // stored.
            entity.ClosingDate = closingDate == null ? (DateTime?)null : closingDate.Value.DateTime;

            await Entities.SaveChangesAsync(cancellationToken);

            return entity.ToDto();
        }

        /// <returns>creates new if none found</returns>
        private async Task<TimeAccountSettings> GetOrCreateTimeAccountSettingsAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // Single throws unless exactly one settings row exists or was created for the staff
            // id.
            var timeAccountSettings = await GetOrCreateTimeAccountSettingsAsync(staffId.ToEnumerable(), cancellationToken);
            return timeAccountSettings.Single();
        }

        /// <summary>
        /// Get respective time account settings. Create missing.
        /// </summary>
        private async Task<IEnumerable<TimeAccountSettings>> GetOrCreateTimeAccountSettingsAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            // get existing ones
            var existingTimeAccountSettings = await Entities.TimeAccountSettings
                .Where(x => staffIds.Contains(x.StaffId))
                .ToListAsync(cancellationToken);


            // create timeAccountSettings entity for missing staffIds
            var timeAccountSettings = (IList<TimeAccountSettings>)existingTimeAccountSettings;
            // staffIds is enumerated again here; an id is missing when no loaded row has its
            // StaffId.
            var missingStaffIds = staffIds.Where(staffId => timeAccountSettings
                .All(tas => tas.StaffId != staffId)).ToList();
            if (missingStaffIds.Any())
            {
                var remainingTimeAccountSettings = new List<TimeAccountSettings>();
                foreach (var missingStaffId in missingStaffIds)
                {
                    // Add returns the entity it adds, so each new row is both tracked by the
                    // context and returned to the caller.
                    var newTimeAccountSettings = Entities.TimeAccountSettings.Add(new TimeAccountSettings { StaffId = missingStaffId, ClosingDate = null });
                    remainingTimeAccountSettings.Add(newTimeAccountSettings);
                }

                // save changes; needed because missing TimeAccountSettings have to be incorporated before calculating overtime balance etc.
                try
                {
                    // Saving here means callers get rows that already exist in the database.
                    await Entities.SaveChangesAsync(cancellationToken);
                }
                catch // check for wrong staff ids
                {
                    // On a failed save, each requested id is passed to CheckIsStaffExistingAsync,
                    // so an error it raises for an unknown staff id surfaces instead of the save
                    // error; if none is raised, throw rethrows the original exception.
                    foreach (var staffId in staffIds)
                    {
                        await Entities.CheckIsStaffExistingAsync(staffId, cancellationToken);
                    }

                    throw;
                }

                // New rows are appended after the loaded ones.
                timeAccountSettings.AddRange(remainingTimeAccountSettings);
            }

            return timeAccountSettings;
        }

        public bool IsContractAssignedDuringClosedTimeAccount(long contractId)
        {
            // This and the following steps only compose a query; nothing runs until Any.
            var assignmentsOfContract = Entities.ContractAssignments.Where(x => x.ContractId == contractId);

            var closedTimeAccountSettings = GetRelevantTimeAccountSettings();

            // This is an inner join, so assignments of staff without settings, or of staff no
            // longer present, are dropped.
            var joined = assignmentsOfContract.Join(closedTimeAccountSettings, // "inner sequence"
                 contractAssignment => contractAssignment.StaffId, // key
                 timeAccountSettings => timeAccountSettings.StaffId, // "another key"
                (contractAssignment, timeAccountSettings) => new
                {
                    timeAccountSettings.ClosingDate,
                    ContractAssignment = contractAssignment
                });

            // --- Calculate DiffSeconds directly in DB ---

            var joinedGrouped = joined
                .GroupBy(x => x.ContractAssignment.StaffId)
                .Select(x =>
                    new
                    {
                        x.FirstOrDefault().ClosingDate,
                        Dates = x.Select(y => y.ContractAssignment.StartOfAssignment)
                    }
            );

            // DiffSeconds(closing, start) is start minus closing in seconds, so a start one day
            // before the closing date gives -86400 and counts. A null closing date gives null, the
            // comparison is false, and staff without a closing date never count.
            return joinedGrouped.Any(x => x.Dates.Any(y => System.Data.Entity.DbFunctions.DiffSeconds(x.ClosingDate, y) < 0));
        }

        #endregion

        #region Helper methods

        public Itenso.TimePeriod.Date? GetLatestClosingDate()
        {
            // Max gives null when no rows exist or every ClosingDate is null.
            DateTime? maximumOrDefault = GetRelevantTimeAccountSettings().Select(x => x.ClosingDate).Max();
            if (maximumOrDefault == null)
            {
                return null;
            }
            else
            {
                // A closing date exists here, so it is converted to an Itenso Date.
                return ItensoDateUtils.ToItensoDate(maximumOrDefault.Value);
            }
        }

        /// <returns>IQueryable</returns>
        private IQueryable<TimeAccountSettings> GetRelevantTimeAccountSettings()
        {
            var allStaffIds = Entities.Staff
                .Select(staffEntity => staffEntity.Id);

            // The join keeps only settings rows whose StaffId matches an existing staff row, and
            // it stays an IQueryable so callers can extend it in SQL.
            return Entities.TimeAccountSettings
                .Join(allStaffIds,
                    timeAccountSettingsEntity => timeAccountSettingsEntity.StaffId,
                    staffId => staffId,
                      (timeAccountSettingsEntity, staffId) => timeAccountSettingsEntity);
        }

        #endregion
    }
}
