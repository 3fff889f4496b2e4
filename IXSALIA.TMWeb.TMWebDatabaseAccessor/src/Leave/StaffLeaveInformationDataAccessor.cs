/*
 * Reads and updates per-staff, per-year leave records through the shared Entity Framework context.
 * Before returning, it creates and saves a default record for each requested staff/year pair that
 * has none, so a read can insert rows. Reads for all active staff go through the year-frame
 * overload. Reads for given staff ids, and all updates, go through the private entity loader; the
 * public methods then map entities to DTOs. Updates load tracked entities so that values imported
 * from the DTOs are written by a single SaveChangesAsync. Other methods clear user-set basic
 * entitlements from a start year onward and report each staff member's earliest and latest stored
 * year.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Leave;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Leave;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.Leave
{
    public class StaffLeaveInformationDataAccessor : BaseDataAccessor, IStaffLeaveInformationDataAccessor
    {
        public StaffLeaveInformationDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Wraps the single year in a YearFrame and passes it to the frame-based overload, which
        /// does the loading and gap filling.
        /// </summary>
        public Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(Eq3Year year, CancellationToken cancellationToken = default(CancellationToken))
        {
            return GetStaffLeaveInformationAsync(new YearFrame(year), cancellationToken);
        }

        public async Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(IYearFrame years, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only records of active staff inside the inclusive year bounds are loaded, with Staff
            // included. They are untracked because the existing rows are only read here; only the
            // new defaults are added to the context.
            var staffLeaveInformationInDatabase = await Entities.StaffLeaveInformation.AsNoTracking().Include(x => x.Staff).Where(x => x.Staff.IsActive).Where(x => x.Year >= years.FirstYear.Value && x.Year <= years.LastYear.Value).ToListAsync(cancellationToken);
            // The ids of all active staff form the set against which each year is checked for
            // missing records.
            var activeStaffs = await Entities.Staff.AsNoTracking().Where(x => x.IsActive).Select(x => x.Id).ToListAsync(cancellationToken);

            var remainingStaffLeaveInformation = new List<StaffLeaveInformation>();

            // The bound is LastYear + 1 with a strict less-than, so the last year is included: a
            // frame of 2022..2024 visits 2022, 2023 and 2024.
            for (var currentYear = years.FirstYear.Value; currentYear < years.LastYear.Value + 1; currentYear++)
            {
                var staffLeaveInformationOfCurrentYear = staffLeaveInformationInDatabase.Where(x => x.Year == currentYear);
                // Picks active staff with no record for this year. With active staff 1, 2 and 3
                // and stored 2023 rows for 1 and 3, only staff 2 gets a default for 2023.
                var missingStaffLeaveInformationForCurrentYear = activeStaffs.Where(staffId => staffLeaveInformationOfCurrentYear.All(info => info.StaffId != staffId));

                foreach (var staffId in missingStaffLeaveInformationForCurrentYear)
                {
                    remainingStaffLeaveInformation.Add(GetDefaultStaffLeaveInformation(staffId, currentYear));
                }
            }

            // SaveChangesAsync runs only when defaults were created, so a complete frame costs no
            // write.
            if (remainingStaffLeaveInformation.Any())
            {
                Entities.StaffLeaveInformation.AddRange(remainingStaffLeaveInformation);
                await Entities.SaveChangesAsync(cancellationToken);
            }

            // The result holds the stored rows plus the newly saved defaults, so every active
            // staff member has one entry per year of the frame.
            return staffLeaveInformationInDatabase.Concat(remainingStaffLeaveInformation).ToList().Select(x => x.ToDto()).ToList();
        }

        public async Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(IEnumerable<long> staffIds, IYearFrame years, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Tracking is off because the entities are only mapped to DTOs. Missing staff/year
            // pairs are still created and saved by the loader.
            return (await GetStaffLeaveInformationAsEntitiesAsync(staffIds, years, true, cancellationToken)).ToList().Select(x => x.ToDto()).ToList();
        }

        public async Task<IEnumerable<StaffLeaveInformationDto>> GetStaffLeaveInformationAsync(long staffId, IYearFrame years, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The ToDto projection is not materialised here, so mapping happens when the caller
            // enumerates the result.
            return (await GetStaffLeaveInformationAsEntitiesAsync(staffId, years, true, cancellationToken)).ToList().Select(x => x.ToDto());
        }

        public async Task<StaffLeaveInformationDto> GetStaffLeaveInformationAsync(long staffId, Eq3Year year, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The loader fills a missing pair first, so Single gets exactly one row for this staff
            // member and year.
            return (await GetStaffLeaveInformationAsEntityAsync(staffId, year, true, cancellationToken)).ToDto();
        }

        public async Task<StaffLeaveInformationDto> UpdateStaffLeaveInformationAsync(StaffLeaveInformationDto staffLeaveInformationToUpdate, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(staffLeaveInformationToUpdate);

            // Delegates to the batch update and unwraps its one result.
            return (await UpdateStaffLeaveInformationAsync(staffLeaveInformationToUpdate.ToEnumerable(), cancellationToken)).Single();
        }

        public async Task<IEnumerable<StaffLeaveInformationDto>> UpdateStaffLeaveInformationAsync(IEnumerable<StaffLeaveInformationDto> staffLeaveInformationToUpdate, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(staffLeaveInformationToUpdate);

            // An empty input returns at once, without any query or save.
            if (staffLeaveInformationToUpdate.Empty())
            {
                return Enumerable.Empty<StaffLeaveInformationDto>();
            }

            // The staff ids and the min/max year define one bounding query. For DTOs (staff 5,
            // 2021) and (staff 7, 2023), both staff are loaded over 2021..2023, and defaults are
            // created for all six pairs, including ones absent from the input.
            var staffIds = staffLeaveInformationToUpdate.Select(x => x.StaffId).Distinct().ToList();
            var minimumYear = staffLeaveInformationToUpdate.Min(x => x.Year);
            var maximumYear = staffLeaveInformationToUpdate.Max(x => x.Year);

            // Tracking is on (asNoTracking false), so ImportDto changes on these entities are
            // detected by the SaveChangesAsync below. Defaults added by the loader are tracked
            // too.
            var staffLeaveInformationInDatabase = await GetStaffLeaveInformationAsEntitiesAsync(staffIds, new YearFrame(minimumYear, maximumYear), false, cancellationToken);
            var updatedStaffLeaveInformation = new List<StaffLeaveInformation>();

            foreach (var staffLeaveInformation in staffLeaveInformationToUpdate)
            {
                // The loader guarantees a row for every staff/year pair in the frame, so First
                // finds a match. A DTO repeated for the same pair updates the same entity twice,
                // and the last one wins.
                var staffLeaveInformationInDatabaseToUpdate = staffLeaveInformationInDatabase.First(x => x.StaffId == staffLeaveInformation.StaffId && x.Year == staffLeaveInformation.Year.Value);
                staffLeaveInformationInDatabaseToUpdate.ImportDto(staffLeaveInformation);
                updatedStaffLeaveInformation.Add(staffLeaveInformationInDatabaseToUpdate);
            }

            // All imported changes are written in one save after the loop.
            await Entities.SaveChangesAsync(cancellationToken);

            return updatedStaffLeaveInformation.Select(x => x.ToDto()).ToList();
        }

        public async Task ResetBasicLeaveEntitlementForStaffAsync(IEnumerable<long> staffIds, Eq3Year startYear, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(staffIds);

            // This query is tracked, so the assignments below are saved. Only existing rows from
            // startYear onward for the given staff are affected; no defaults are created.
            foreach (var staffLeaveInformation in await Entities.StaffLeaveInformation.Where(x => x.Year >= startYear.Value && staffIds.Contains(x.StaffId)).ToListAsync(cancellationToken))
            {
                // Clearing the value and the user flag together marks the basic entitlement as not
                // set by a user.
                staffLeaveInformation.StaffLeaveEntitlement.BasicLeaveEntitlement = null;
                staffLeaveInformation.StaffLeaveEntitlement.IsBasicLeaveEntitlementSetByUser = false;
            }

            // The save is called even when no rows matched; it then has nothing to write.
            await Entities.SaveChangesAsync(cancellationToken);
        }

        public Task ResetBasicLeaveEntitlementForStaffAsync(long staffId, Eq3Year startYear, CancellationToken cancellationToken = default(CancellationToken))
        {
            return ResetBasicLeaveEntitlementForStaffAsync(staffId.ToEnumerable(), startYear, cancellationToken);
        }

        public async Task<IEnumerable<EarliestAndLatestCalculatedLeaveOfStaffDto>> GetEarliestAndLatestCalculatedLeaveOfStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(staffIds);

            // Grouping by staff is materialised before Min/Max are taken in memory. Staff with no
            // stored rows produce no entry, and this read never creates defaults.
            return (await Entities.StaffLeaveInformation.AsNoTracking().Where(x => staffIds.Contains(x.StaffId)).GroupBy(x => x.StaffId).ToListAsync(cancellationToken)).Select(groupedLeaveInformation => new EarliestAndLatestCalculatedLeaveOfStaffDto
                                                                                                                                                                                                                                              {
                                                                                                                                                                                                                                                  StaffId = groupedLeaveInformation.Key,
                                                                                                                                                                                                                                                  EarliestYear = groupedLeaveInformation.Min(y => y.Year).ToYear(),
                                                                                                                                                                                                                                                  LatestYear = groupedLeaveInformation.Max(y => y.Year).ToYear()
                                                                                                                                                                                                                                              }).ToList();
        }

        private async Task<StaffLeaveInformation> GetStaffLeaveInformationAsEntityAsync(long staffId, Eq3Year year, bool asNoTracking, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A one-year frame for one staff member yields exactly one row after gap filling,
            // which Single relies on.
            return (await GetStaffLeaveInformationAsEntitiesAsync(staffId, new YearFrame(year), asNoTracking, cancellationToken)).Single();
        }

        private Task<IEnumerable<StaffLeaveInformation>> GetStaffLeaveInformationAsEntitiesAsync(long staffId, IYearFrame years, bool asNoTracking, CancellationToken cancellationToken = default(CancellationToken))
        {
            return GetStaffLeaveInformationAsEntitiesAsync(staffId.ToEnumerable(), years, asNoTracking, cancellationToken);
        }

        /// <summary>
        /// Shared loader for staff ids over an inclusive year frame. It fetches the stored rows,
        /// adds defaults for every missing pair, saves them, and returns both sets together.
        /// </summary>
        private async Task<IEnumerable<StaffLeaveInformation>> GetStaffLeaveInformationAsEntitiesAsync(IEnumerable<long> staffIds, IYearFrame years, bool asNoTracking, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The query starts from the set itself so that tracking can be switched on or off
            // before filtering.
            IQueryable<StaffLeaveInformation> staffLeaveInformationQuery = Entities.StaffLeaveInformation;

            if (asNoTracking)
            {
                staffLeaveInformationQuery = staffLeaveInformationQuery.AsNoTracking();
            }

            // staffIds.Contains is applied inside the query together with the inclusive year
            // bounds, so only the requested staff and years are fetched.
            var staffLeaveInformationAsEntities = await staffLeaveInformationQuery.Where(x => staffIds.Contains(x.StaffId) && x.Year >= years.FirstYear.Value && x.Year <= years.LastYear.Value)
                                                                                  .ToListAsync(cancellationToken);

            var addedStaffLeaveInformationAsEntities = new List<StaffLeaveInformation>();

            // Each requested staff id is checked against every year of the frame, whether or not
            // that staff member is active.
            foreach (var staffId in staffIds)
            {
                for (var currentYear = years.FirstYear.Value; currentYear < years.LastYear.Value + 1; currentYear++)
                {
                    // A pair counts as missing only when no loaded row matches both staff and
                    // year. For staff 4 with frame 2022..2023 and only 2022 stored, a default for
                    // 2023 is added.
                    if (staffLeaveInformationAsEntities.All(x => x.StaffId != staffId || x.Year != currentYear))
                    {
                        var staffLeaveInformation = GetDefaultStaffLeaveInformation(staffId, currentYear);
                        addedStaffLeaveInformationAsEntities.Add(staffLeaveInformation);
                    }
                }
            }

            if (addedStaffLeaveInformationAsEntities.Any())
            {
                Entities.StaffLeaveInformation.AddRange(addedStaffLeaveInformationAsEntities);
                // New rows are saved before returning, so later calls find them in the database.
                await Entities.SaveChangesAsync(cancellationToken);
            }

            return staffLeaveInformationAsEntities.Concat(addedStaffLeaveInformationAsEntities).ToList();
        }

        private static StaffLeaveInformation GetDefaultStaffLeaveInformation(long staffId, int year)
        {
            // Both StaffLeaveEntitlement and StaffLeaveUsage are set to fresh, empty objects
            // rather than left null.
            return new StaffLeaveInformation
                   {
                       StaffId = staffId,
                       Year = year,
                       StaffLeaveEntitlement = new StaffLeaveEntitlement(),
                       StaffLeaveUsage = new StaffLeaveUsage()
                   };
        }
    }
}
