/*
 * Entity Framework data access for staff records. It reads staff as DTOs, creates and deletes
 * staff, links staff to user accounts, checks numbers and tokens for uniqueness, edits each
 * section of a staff member's master data, and assigns leave entitlement definitions. All queries
 * go through the shared `Entities` context from the base class. Many reads use `AsNoTracking`,
 * while edits load tracked entities, change them and call `SaveChangesAsync`. Staff deletion and
 * the misc master data edit run inside a ReadCommitted transaction from
 * `GenerateTransactionHandlerWrapper`, so their several steps share one transaction scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Data.Entity;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Leave;
using IXSALIA.TMWeb.TMWebDatabaseAccessor.Leave;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Staff;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement.MasterData;
using IXSALIA.TMWeb.TMWebEntityModel.Workflow;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebModel.User;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    /// <summary>
    /// Most lookups that work on a single staff member go through `GetStaffEntityAsync` or
    /// `GetSingleStaffWithMasterDataAsync`. Both throw `StaffNotFoundException` for an unknown id
    /// instead of returning null. The lookups by staff number or token are the exception, and they
    /// return null.
    /// </summary>
    public class StaffDataAccessor : BaseDataAccessor, IStaffDataAccessor
    {
        /// <summary>
        /// The leave entitlement definition accessor is not created until the
        /// `LeaveEntitlementDefinitionDataAccessor` property is first read. Only the two leave
        /// entitlement methods at the end of the class read that property.
        /// </summary>
        private readonly Lazy<ILeaveEntitlementDefinitionDataAccessor> lazyLeaveEntitlementDefinitionDataAccessor;

        private ILeaveEntitlementDefinitionDataAccessor LeaveEntitlementDefinitionDataAccessor
        {
            get
            {
                return this.lazyLeaveEntitlementDefinitionDataAccessor.Value;
            }
        }

        public StaffDataAccessor(TMWebEntities entities, Lazy<ILeaveEntitlementDefinitionDataAccessor> lazyLeaveEntitlementDefinitionDataAccessor)
            : base(entities)
        {
            this.lazyLeaveEntitlementDefinitionDataAccessor = lazyLeaveEntitlementDefinitionDataAccessor;
        }

        /// <summary>
        /// The tri-state filter works like this: true (the default) returns only active staff,
        /// false returns only inactive staff, and null skips the filter and returns everyone. Rows
        /// are first loaded with `ToListAsync`, and the mapping to DTOs then runs in memory.
        /// </summary>
        public async Task<IEnumerable<StaffDto>> GetStaffAsync(bool? staffActivity = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            IQueryable<Staff> query = this.Entities.Staff.AsNoTracking();

            if (staffActivity.HasValue && staffActivity.Value)
            {
                query = query.Where(x => x.IsActive);
            }
            else if (staffActivity.HasValue && staffActivity.Value == false)
            {
                query = query.Where(x => !x.IsActive);
            }

            // `ToDto` runs on the materialized list, not inside the query.
            return (await query.ToListAsync(cancellationToken)).Select(x =>
                {
                    return x.ToDto();
                }).ToList();
        }

        /// <inheritdoc cref="IStaffDataAccessor"/>
        public async Task<IList<long>> GetIdsOfStaffAsync(bool? staffActivity = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Uses the same true/false/null activity filter as `GetStaffAsync`, but projects to
            // `Id` in the database, so only the keys are loaded.
            IQueryable<Staff> queryable = this.Entities.Staff.AsNoTracking();

            if (staffActivity.HasValue)
            {
                if (staffActivity.Value)
                {
                    queryable = queryable.Where(staffEntity => staffEntity.IsActive);
                }
                else
                {
                    queryable = queryable.Where(staffEntity => !staffEntity.IsActive);
                }
            }

            return await queryable.Select(staffEntity => staffEntity.Id).ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Throws `StaffNotFoundException` for an unknown id and never returns null. The entity is
        /// read without tracking.
        /// </summary>
        public async Task<StaffDto> GetStaffAsync(long id, CancellationToken cancellationToken = default)
        {
            var staff = await this.GetStaffEntityAsync(id, true, cancellationToken);
            if (staff == null) throw new StaffNotFoundException(id);

            return staff.ToDto();
        }

        public async Task<IList<StaffDto>> GetStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default) 
        {
            CheckUtils.EnsureNotNull(staffIds);
            // The ids are copied into a list once so the `Contains` below can become an IN filter
            // in the query. An empty list gives an empty result.
            var staffIdsAsList = staffIds.ToList();
            // Reads from `ExtendedStaff`, not from `Staff`. Ids with no matching row are left out
            // without error, so the result can be shorter than the input.
            return (await this.Entities.ExtendedStaff.AsNoTracking().Where(x => staffIdsAsList.Contains(x.Id)).ToListAsync(cancellationToken)).Select(x => { return x.ToDto(); }).ToList();
        }

        public Task<int> GetStaffCountAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Counts only active staff. Inactive rows are not included.
            return this.Entities.Staff.CountAsync(staff => staff.IsActive, cancellationToken);
        }

        public async Task<StaffDto> CreateStaffAsync(CreateStaffDto staffToCreate, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null DTO is rejected before any database access.
            CheckUtils.EnsureNotNull(staffToCreate);

            // The staff number must not be used by any staff, active or inactive. Otherwise the
            // method throws `StaffNumberAlreadyTakenException` and nothing is inserted.
            bool existsStaffNumber = await this.Entities.Staff.AnyAsync(staffEntity => staffEntity.StaffNumber == staffToCreate.StaffNumber, cancellationToken);
            if (existsStaffNumber) throw new StaffNumberAlreadyTakenException();

            // Every new staff member starts active, whatever the DTO contains.
            var createdStaff = new Staff(staffToCreate)
            {
                IsActive = true,
            };

            this.Entities.Staff.Add(createdStaff);
            // The DTO is built after saving, so it carries the key the database assigned during
            // `SaveChangesAsync`.
            await this.Entities.SaveChangesAsync(cancellationToken);

            return createdStaff.ToDto();
        }

        public async Task<StaffDto> GetStaffByStaffNumberAsync(long staffNumber, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns null rather than throwing when no staff has this number. If several match,
            // the first row is returned.
            return (await this.Entities.Staff.AsNoTracking().FirstOrDefaultAsync(s => s.StaffNumber == staffNumber, cancellationToken))?.ToDto();
        }

        public async Task<long?> GetIdOfStaffByStaffNumberAsync(long staffNumber, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns null when no staff has the number, because of the null-conditional access.
            return (await this.GetStaffByStaffNumberAsync(staffNumber, cancellationToken))?.Id;
        }

        public async Task<StaffDto> GetStaffByIdentificationTokenAsync(long identificationToken, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns null when no staff carries this identification token. Activity is not
            // checked here.
            return (await this.Entities.Staff.AsNoTracking().FirstOrDefaultAsync(s => s.IdentificationToken == identificationToken, cancellationToken))?.ToDto();
        }

        public async Task<long?> GetIdOfStaffByIdentificationTokenAsync(long identificationToken, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns null when no staff carries the token.
            return (await this.GetStaffByIdentificationTokenAsync(identificationToken, cancellationToken))?.Id;
        }

        public async Task<long?> GetIdOfStaffByNfcIdentificationTokenAsync(byte[] nfcIdentificationToken, CancellationToken cancellationToken = default)
        {
            // Returns null when no staff has this NFC token. A null array throws in the helper.
            return (await this.GetStaffEntityByNfcIdentificationTokenAsync(nfcIdentificationToken, cancellationToken))?.Id;
        }

        /// <inheritdoc cref="IStaffDataAccessor.IsStaffActiveAsync"/>
        public async Task<bool> IsStaffActiveAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The helper throws `StaffNotFoundException` for an unknown id, so `result` is never
            // null on the next line.
            var result = await this.GetStaffEntityAsync(staffId, true, cancellationToken);

            return result.IsActive;
        }

        /// <summary>
        /// Rejects a null token explicitly before building the query. The byte array comparison is
        /// part of the database query.
        /// </summary>
        private Task<Staff> GetStaffEntityByNfcIdentificationTokenAsync(byte[] nfcIdentificationToken, CancellationToken cancellationToken = default)
        {
            if (nfcIdentificationToken == null)
            {
                throw new ArgumentNullException(nameof(nfcIdentificationToken));
            }

            return this.Entities.Staff.AsNoTracking()
                       .FirstOrDefaultAsync(staffEntity => staffEntity.NfcIdentificationToken == nfcIdentificationToken, cancellationToken);
        }

        public async Task<IEnumerable<StaffIdentificationTokenInformationDto>> GetStaffIdentificationTokenInformationAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only active staff are included, and only those with at least one of the two tokens
            // set. Staff with neither token are never returned.
            var resultList = await this.Entities.Staff.AsNoTracking()
                               .Where(staffEntity => staffEntity.IsActive && (staffEntity.IdentificationToken != null || staffEntity.NfcIdentificationToken != null))
                               .ToListAsync(cancellationToken);
            
            return resultList.Select((staffEntity) =>
            {
                return staffEntity.ToStaffIdentificationTokenInformationDto();
            }).ToList();
        }

        public Task<StaffDto> DeleteStaffAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // The load, the removal of dependent workflows and the removal of the staff all run in
            // one ReadCommitted transaction, and they share one `SaveChangesAsync` call.
            return this.GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted)
                .ExecuteWithTransactionAsync(
                    async () =>
                    {
                        // `MasterData` and `DeviantStaffNumber` are included, together with `User`
                        // and `LeaveEntitlementDefinition` from `GetStaffQueryable`. This puts
                        // these related entities in the context together with the staff before it
                        // is removed.
                        var staffEntity = await this.GetStaffQueryable()
                            .Include(x => x.MasterData)
                            .Include(x => x.DeviantStaffNumber)
                            .FirstOrDefaultAsync(x => x.Id == staffId, cancellationToken);

                        if (staffEntity == null)
                        {
                            throw new StaffNotFoundException(staffId);
                        }

                        // Only marks the staff's workflows for deletion. They are written to the
                        // database by the `SaveChangesAsync` below, together with the staff
                        // removal.
                        await this.RemoveMiscStaffDependenciesWithoutSavingAsync(staffId, cancellationToken);

                        // The DTO is taken before `Remove`, so it still describes the deleted
                        // staff.
                        var deletedStaff = staffEntity.ToDto();
                        this.Entities.Staff.Remove(staffEntity);
                        await this.Entities.SaveChangesAsync(cancellationToken);

                        return deletedStaff;
                    }
                );
        }

        /// <summary>
        /// Loads every workflow of the staff. It then loads the `SupplementTimeBookingsWorkflows`
        /// whose `Id` equals one of those workflow ids, with their `TimeBookings` included. Both
        /// sets are marked for removal. Nothing is saved, so the caller has to call
        /// `SaveChangesAsync`, as `DeleteStaffAsync` does.
        /// </summary>
        private async Task RemoveMiscStaffDependenciesWithoutSavingAsync(long staffId, CancellationToken cancellationToken = default)
        {
            var workflowEntities = await this.Entities.Workflows.Where(workflowEntity => workflowEntity.StaffId == staffId).ToListAsync(cancellationToken);
            var workflowIds = workflowEntities.Select(workflowEntity => workflowEntity.Id).ToList();            

            // The join is with the in-memory list of workflow ids, so only supplement workflows
            // that belong to this staff's workflows are loaded.
            var supplementTimeBookingsWorkflowsEntities = await this.Entities.SupplementTimeBookingsWorkflows
                .Join(workflowIds, supplementTimeBookingsWorkflowsEntity => supplementTimeBookingsWorkflowsEntity.Id, workflowEntity => workflowEntity, (supplementTimeBookingsWorkflowsEntity, workflowEntity) => supplementTimeBookingsWorkflowsEntity)
                .Include(supplementTimeBookingsWorkflowsEntity => supplementTimeBookingsWorkflowsEntity.TimeBookings)
                .ToListAsync(cancellationToken);
            
            // If the staff has no workflows, both ranges are empty and nothing is marked.
            this.Entities.Workflows.RemoveRange(workflowEntities);            
            this.Entities.SupplementTimeBookingsWorkflows.RemoveRange(supplementTimeBookingsWorkflowsEntities);
        }

        public async Task<IEnumerable<StaffDto>> DeleteAllStaffAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // All ids are read first, whatever their activity, and the staff are then deleted one
            // at a time.
            var allStaffIds = await this.Entities.Staff.Select(staff => staff.Id).ToListAsync(cancellationToken);

            IList<StaffDto> deletedStaff = new List<StaffDto>();
            foreach (var staffId in allStaffIds)
            {
                // Each staff goes through its own `DeleteStaffAsync` call, with its own
                // transaction wrapper and save. An exception stops the loop, and the staff deleted
                // before that point are not part of a shared rollback here.
                var staff = await this.DeleteStaffAsync(staffId, cancellationToken);
                deletedStaff.Add(staff);
            }

            return deletedStaff;
        }

        /// <inheritdoc cref="IStaffDataAccessor.ConnectStaffWithUserAsync"/>
        public async Task<StaffDto> ConnectStaffWithUserAsync(long userId, long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Request staff & user and prepare new relations.
            var staffEntity = await this.GetStaffEntityAsync(staffId, false, cancellationToken);
            // Staff and user are both loaded with tracking so the navigation changes below are
            // saved. A missing staff throws `StaffNotFoundException`, and a missing user throws
            // `UserNotFoundException`.
            var userEntity = await this.GetUserEntityAsync(userId, false, cancellationToken);

            // Both sides of the one-to-one link are set, so the tracked graph agrees before
            // saving.
            staffEntity.User = userEntity;
            userEntity.Staff = staffEntity;

            // Save prepared entities into database.
            await this.Entities.SaveChangesAsync(cancellationToken);

            return staffEntity.ToDto();
        }

        /// <inheritdoc cref="IStaffDataAccessor.DisconnectUserFromStaffAsync(long, CancellationToken)"/>
        public async Task<StaffDto> DisconnectUserFromStaffAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Request staff & user and mark relation as to be deleted.
            var staffEntity = await this.GetStaffEntityAsync(staffId, false, cancellationToken);
            // Clears the staff side of the link on the tracked staff entity.
            staffEntity.User = null;

            // Finds the user currently linked to this staff, if there is one, so the user side of
            // the link can be cleared as well.
            var userEntity = await this.Entities.User
                .Include(x => x.Staff)
                .FirstOrDefaultAsync(x => x.Staff.Id == staffId, cancellationToken);

            // A staff with no linked user skips this step, and the save then only writes the staff
            // side.
            if (userEntity != null)
            {
                userEntity.Staff = null;
            }

            // Delete relation in database.
            await this.Entities.SaveChangesAsync(cancellationToken);

            return staffEntity.ToDto();
        }

        /// <inheritdoc cref="IStaffDataAccessor.GetStaffFromUserIdAsync"/>
        public async Task<StaffDto> GetStaffFromUserIdAsync(long userId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // This query is tracked. It returns null when no staff is linked to the user id.
            var result = await this.Entities.Staff
                .Include(staffEntity => staffEntity.User)
                .FirstOrDefaultAsync(staffEntity => staffEntity.User != null && staffEntity.User.Id == userId, cancellationToken);

            return result?.ToDto();
        }

        /// <inheritdoc cref="IStaffDataAccessor.CheckUserNameIsUniqueAsync"/>
        public async Task<bool> CheckUserNameIsUniqueAsync(string userName, long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Get entity of currently edited user (if it exists)
            var staffUserEntity = await this.Entities.User
                .Include(u => u.Staff)
                .AsNoTracking()
                .FirstOrDefaultAsync(u => u.UserName == userName, cancellationToken);

            // UserName is unique, if no user with desired username exists
            // or staff currently displayed is linked to found user of wanted username.
            return staffUserEntity == null || (staffUserEntity.Staff != null && staffUserEntity.Staff.Id == staffId);
        }

        /// <inheritdoc cref="IStaffDataAccessor.CheckStaffNumberIsUniqueAsync"/>
        public async Task<bool> CheckStaffNumberIsUniqueAsync(long staffNumber, long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The staff being edited is excluded from the count. This lets a staff member keep its
            // own number, so true means no other staff uses it.
            return (await this.Entities.Staff.CountAsync(p => p.Id != staffId && p.StaffNumber == staffNumber, cancellationToken)) == 0;
        }

        /// <inheritdoc cref="IStaffDataAccessor.CheckIdentificationTokenIsUniqueAsync"/>
        public async Task<bool> CheckIdentificationTokenIsUniqueAsync(long identificationToken, long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same rule as for staff numbers: the token counts as unique when no staff other than
            // `staffId` carries it.
            return (await this.Entities.Staff.CountAsync(p => p.Id != staffId && p.IdentificationToken == identificationToken, cancellationToken)) == 0;
        }

        public async Task<bool> IsNfcIdentificationTokenUniqueAsync(byte[] nfcIdentificationToken, long staffId, CancellationToken cancellationToken = default)
        {
            // A null token throws before querying. The current staff is excluded from the count,
            // as in the other uniqueness checks.
            CheckUtils.EnsureNotNull(nfcIdentificationToken);
            return (await this.Entities.Staff.CountAsync(entity => entity.Id != staffId && entity.NfcIdentificationToken == nfcIdentificationToken)) == 0;
        }

        public async Task<long> GetFirstUnusedStaffNumberAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The number 0 is added to the list, so the list is never empty and the search starts
            // below 1. With no staff the list is just [0], and the method returns 1.
            IList<long> orderedStaffNumbers = await this.Entities.Staff
                .Select(staffEntity => staffEntity.StaffNumber)
                .Concat(0L.ToEnumerable())
                .OrderBy(staffNumber => staffNumber)
                .ToListAsync(cancellationToken);

            // Looks for the first gap between neighbouring numbers. For staff numbers {1, 2, 4}
            // the sorted list is [0, 1, 2, 4]; at 2 the next value is 4, not 3, so 3 is returned.
            for (int i = 0; i < orderedStaffNumbers.Count - 1; i++)
            {
                long currentStaffNumber = orderedStaffNumbers[i];
                long nextStaffNumber = orderedStaffNumbers[i + 1];

                if (currentStaffNumber + 1 != nextStaffNumber)
                {
                    return currentStaffNumber + 1;
                }
            }

            // With no gap, the result is the highest number plus one. For {1, 2, 3} the list [0,
            // 1, 2, 3] has no gap, so the method returns 4.
            return orderedStaffNumbers[orderedStaffNumbers.Count - 1] + 1;
        }

        /// <inheritdoc cref="IStaffDataAccessor.GetLinkableUsersForStaffAsync"/>
        public async Task<IList<UserDto>> GetLinkableUsersForStaffAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            IList<UserDto> users = new List<UserDto>();

            // Get all users that are not linked to any staff or are already linked to this staff.
            var queryResult = await this.Entities.UserWithStaff
                .Where(u => u.Staff == null || u.Staff.Id == staffId)
                .ToListAsync(cancellationToken);

            foreach (var isLinkableForCurrentStaffEntity in queryResult)
            {
                users.Add(isLinkableForCurrentStaffEntity.ToUserDto());
            }
            
            return users;
        }

        /// <inheritdoc cref="IStaffDataAccessor.IsStaffExistingAsync"/>
        public Task<bool> IsStaffExistingAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // True whenever a row with this id exists, active or not.
            return this.Entities.Staff.AnyAsync(staff => staff.Id == staffId);
        }

        public Task<bool> IsAnyStaffExistingAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // True if at least one staff row exists, whatever its activity.
            return this.Entities.Staff.AnyAsync(cancellationToken);
        }

        /// <inheritdoc cref="IStaffDataAccessor.SetStaffActivityAsync"/>
        public async Task<StaffDto> SetStaffActivityAsync(long staffId, bool isActive, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Tracked load so the changed flag is saved. An unknown id throws
            // `StaffNotFoundException`.
            var staff = await this.GetStaffEntityAsync(staffId, false, cancellationToken);

            staff.IsActive = isActive;
            await this.Entities.SaveChangesAsync(cancellationToken);

            return staff.ToDto();
        }

        /// <inheritdoc cref="IStaffDataAccessor.GetStaffIdOfUserAsync"/>
        public async Task<long> GetStaffIdOfUserAsync(long userId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // An unknown user throws `UserNotFoundException`. The result 0 means the user has no
            // linked staff.
            var userEntity = await this.GetUserEntityAsync(userId, true, cancellationToken);

            return userEntity.Staff?.Id ?? 0;
        }

        /// <inheritdoc cref="IStaffDataAccessor.GetUserIdOfStaffIdAsync"/>
        public async Task<long> GetUserIdOfStaffIdAsync(long staffId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Reads from `StaffWithUser`. An unknown staff throws, and the result 0 means no user
            // is linked.
            var staff = await this.Entities.StaffWithUser.FirstOrDefaultAsync(x => x.Id == staffId, cancellationToken);
            if (staff == null) throw new StaffNotFoundException(staffId);

            return staff.User?.Id ?? 0;            
        }

        /// <summary>
        /// Base query shared by `GetStaffEntityAsync` and `DeleteStaffAsync`. It always includes
        /// `User` and `LeaveEntitlementDefinition`.
        /// </summary>
        private IQueryable<Staff> GetStaffQueryable()
        {
            return this.Entities.Staff
                .Include(staffEntity => staffEntity.User)
                .Include(staffEntity => staffEntity.LeaveEntitlementDefinition);
        }

        /// <summary>
        /// Callers pass true for read-only use and false when they change the entity and save it.
        /// The method never returns null and throws `StaffNotFoundException` instead.
        /// </summary>
        private async Task<Staff> GetStaffEntityAsync(long staffId, bool asNoTracking, CancellationToken cancellationToken = default(CancellationToken))
        {
            var queryable = this.GetStaffQueryable();

            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            var staffEntity = await queryable.FirstOrDefaultAsync(staffEntity => staffEntity.Id == staffId, cancellationToken);
            if (staffEntity == null)
            {
                throw new StaffNotFoundException(staffId);
            }

            return staffEntity;
        }

        /// <summary>
        /// Same pattern for users: it either returns the entity or throws `UserNotFoundException`.
        /// </summary>
        private async Task<User> GetUserEntityAsync(long userId, bool asNoTracking, CancellationToken cancellationToken = default(CancellationToken))
        {
            IQueryable<User> queryable = this.Entities.User;

            if (asNoTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            var userEntity = await queryable.FirstOrDefaultAsync(u => u.Id == userId, cancellationToken);
            if (userEntity == null)
            {
                throw new TMWebException.User.UserNotFoundException(userId);
            }

            return userEntity;
        }

        public async Task<IEnumerable<StaffForLeaveCalculationDto>> GetStaffForLeaveCalculationAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            // The query projects in the database to only the id and four master data fields. The
            // null check on `MasterData` is kept in the projection, so staff without master data
            // still appear, with `MasterData` null.
            var queryResult = await this.Entities.Staff
                .Include(staffEntity => staffEntity.MasterData)
                .Where(staffEntity => staffIds.Contains(staffEntity.Id))
                .Select(staffEntity => new
                {
                    StaffId = staffEntity.Id,
                    MasterData = staffEntity.MasterData == null ? null 
                               : new
                               {
                                   staffEntity.MasterData.Common.CommencementOfWorkDate,
                                   staffEntity.MasterData.Common.LeavingDate,
                                   staffEntity.MasterData.Common.BirthDate,
                                   staffEntity.MasterData.Leave.IsHandicapped
                               }
                })
                .ToListAsync(cancellationToken);

             // Date conversion to the time period library's date type happens in memory, after the
             // query. Null dates stay null through `?.`.
             return queryResult.Select(anonymousStaffForLeaveCalculationEntity => new StaffForLeaveCalculationDto
             {
                 Id = anonymousStaffForLeaveCalculationEntity.StaffId,
                 MasterData = anonymousStaffForLeaveCalculationEntity.MasterData == null ? null : new StaffMasterDataForLeaveCalculationDto
                 {
                     CommencementOfWorkDate = anonymousStaffForLeaveCalculationEntity.MasterData.CommencementOfWorkDate?.ToItensoDate(),
                     LeavingDate = anonymousStaffForLeaveCalculationEntity.MasterData.LeavingDate?.ToItensoDate(),
                     BirthDate = anonymousStaffForLeaveCalculationEntity.MasterData.BirthDate?.ToItensoDate(),
                     IsHandicapped = anonymousStaffForLeaveCalculationEntity.MasterData.IsHandicapped
                 }
             }).ToList();
        }

        /// <inheritdoc cref="IStaffDataAccessor.GetStaffWithMasterDataAsync(long, CancellationToken)"/>
        public async Task<StaffWithMasterDataDto> GetStaffWithMasterDataAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // Loads the entity tracked, with master data, custom values and user included. An
            // unknown id throws `StaffNotFoundException`.
            var staffEntity = await this.GetSingleStaffWithMasterDataAsync(staffId, cancellationToken);

            return staffEntity.ToStaffWithMasterDataDto();
        }

        /// <inheritdoc cref="IStaffDataAccessor.GetStaffWithMasterDataAsync"/>
        public async Task<IEnumerable<StaffWithMasterDataDto>> GetStaffWithMasterDataAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default) 
        {
            CheckUtils.EnsureNotNull(staffIds);
            // The ids are copied into a list once for the `Contains` filter. Ids with no match are
            // left out of the result without error.
            var staffIdsAsList = staffIds.ToList();
            return (await this.GetStaffWithMasterDataAsQueryable().Where(staffEntity => staffIdsAsList.Contains(staffEntity.Id)).ToListAsync(cancellationToken)).Select(staffEntity => { return staffEntity.ToStaffWithMasterDataDto(); }).ToList();
        }

        public async Task<StaffEmailSettingsDto> GetEmailSettingsOfStaffAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // Projects only the two email settings fields. A null result can only mean that no
            // staff row matched the id.
            var queryResult = await this.Entities.Staff
                .Include(staffEntity => staffEntity.MasterData)
                .Where(staffEntity => staffEntity.Id == staffId)
                .Select(staffEntity => new
                {
                    staffEntity.MasterData.ContactDetails.Email,
                    staffEntity.MasterData.ContactDetails.IsEmailOnlyInformative
                })
                .FirstOrDefaultAsync(cancellationToken);
            
            if (queryResult == null)
            {
                throw new StaffNotFoundException(staffId);
            }
            else
            {
                return new StaffEmailSettingsDto()
                {
                    Email = queryResult.Email,
                    IsEmailOnlyInformative = queryResult.IsEmailOnlyInformative
                };
            }
        }

        public async Task<CommonStaffMasterDataDto> EditCommonStaffMasterDataAsync(long staffId, CommonStaffMasterDataDto commonStaffMasterData, CancellationToken cancellationToken = default)
        {
            // A null DTO is rejected before loading the staff.
            CheckUtils.EnsureNotNull(commonStaffMasterData);

            var staffEntity = await this.GetSingleStaffWithMasterDataAsync(staffId, cancellationToken);

            // Two imports happen here. The staff-level fields are imported into the staff entity
            // first, and then the common master data section is imported. The returned DTO is
            // built from both.
            staffEntity.ImportCommonStaffMasterDataDto(commonStaffMasterData);
            staffEntity.MasterData.Common.ImportDto(commonStaffMasterData);

            await this.Entities.SaveChangesAsync(cancellationToken);

            return staffEntity.MasterData.Common.ToDto(staffEntity);
        }

        public async Task<ContactDetailsStaffMasterDataDto> EditContactDetailsStaffMasterDataAsync(long staffId, ContactDetailsStaffMasterDataDto contactDetailsStaffMasterData, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(contactDetailsStaffMasterData);

            var staffEntity = await this.GetSingleStaffWithMasterDataAsync(staffId, cancellationToken);

            // Only the contact details section is overwritten. The other sections of the tracked
            // entity stay unchanged.
            staffEntity.MasterData.ContactDetails.ImportDto(contactDetailsStaffMasterData);

            await this.Entities.SaveChangesAsync(cancellationToken);

            return staffEntity.MasterData.ContactDetails.ToDto();
        }

        public async Task<AccountingStaffMasterDataDto> EditAccountingStaffMasterDataAsync(long staffId, AccountingStaffMasterDataDto accountingStaffMasterData, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(accountingStaffMasterData);

            var staffEntity = await this.GetSingleStaffWithMasterDataAsync(staffId, cancellationToken);

            // Only the accounting section is overwritten and saved.
            staffEntity.MasterData.Accounting.ImportDto(accountingStaffMasterData);

            await this.Entities.SaveChangesAsync(cancellationToken);

            return staffEntity.MasterData.Accounting.ToDto();
        }

        public async Task<LeaveStaffMasterDataDto> EditLeaveStaffMasterDataAsync(long staffId, LeaveStaffMasterDataDto leaveStaffMasterData, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(leaveStaffMasterData);
                        
            var staffEntity = await this.GetSingleStaffWithMasterDataAsync(staffId, cancellationToken);
          
            // Only the leave section is overwritten and saved.
            staffEntity.MasterData.Leave.ImportDto(leaveStaffMasterData);

            await this.Entities.SaveChangesAsync(cancellationToken);

            return staffEntity.MasterData.Leave.ToDto();
        }

        public Task<MiscStaffMasterDataDto> EditMiscStaffMasterDataAsync(long staffId, MiscStaffMasterDataDto miscStaffMasterData, CancellationToken cancellationToken = default)
        {
            // The misc section update and the replacement of custom values run in one
            // ReadCommitted transaction, which has three saves.
            return this.GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted)
                .ExecuteWithTransactionAsync(
                    async () =>
                    {
                        // The custom values are validated before any entity is loaded or changed,
                        // so invalid input leaves the data untouched.
                        this.CheckCustomStaffMasterDataValues(miscStaffMasterData.CustomStaffMasterDataValues);
                        
                        var staffEntity = await this.GetSingleStaffWithMasterDataAsync(staffId, cancellationToken);
                        staffEntity.MasterData.Misc.ImportDto(miscStaffMasterData);
                        await this.Entities.SaveChangesAsync(cancellationToken);

                        // Every existing custom value of the staff is deleted and saved before the
                        // new ones are added. This makes the update a full replacement, not a
                        // merge.
                        this.Entities.CustomStaffMasterDataValues.RemoveRange(staffEntity.MasterData.CustomStaffMasterDataValues);
                        await this.Entities.SaveChangesAsync(cancellationToken);

                        // Workaround: Remapping is necessary to have correct references from master data values to master data.
                        // Import of valueDtos in StaffMasterData is not a option, because of problems like stack overflows, because the masterData values of the master data would be remapped on master data dtoSide and masterData values
                        // would saved two times (see deep copy via serialization used by UnitOfWork that exports model objects in dtos)
                        var newCustomStaffMasterDataValues = miscStaffMasterData.CustomStaffMasterDataValues?.Select(customValue => new CustomStaffMasterDataValue(customValue)).ToList();
                        // A null value collection in the DTO adds nothing. After the removal
                        // above, the staff then has no custom values.
                        if (newCustomStaffMasterDataValues != null)
                        {
                            staffEntity.MasterData.CustomStaffMasterDataValues.AddRange(newCustomStaffMasterDataValues);
                        }

                        await this.Entities.SaveChangesAsync(cancellationToken);

                        // The returned DTO is built from the collection just rebuilt, not from the
                        // incoming DTO.
                        return staffEntity.MasterData.Misc.ToDto(staffEntity.MasterData.CustomStaffMasterDataValues);
                    }
                );
        }

        /// <summary>
        /// An input that is null or empty passes without checks. Otherwise every `DefinitionId` has
        /// to exist among the stored definitions, and no `DefinitionId` may appear twice. For
        /// example, with stored definitions {1, 2}, the input [1, 3] throws because 3 is unknown,
        /// and [1, 1] throws as a duplicate.
        /// </summary>
        private void CheckCustomStaffMasterDataValues(IEnumerable<CustomStaffMasterDataValueDto> customValues)
        {
            // The ids are materialized once here, because the list is enumerated several times
            // below.
            var customValueDefinitionIds = customValues?.Select(customValue => customValue.DefinitionId).ToList() ?? Enumerable.Empty<long>();
            if (customValueDefinitionIds.Empty()) return;

            // All definition ids are loaded with a synchronous query, and the comparison is done
            // in memory.
            var customStaffMasterDataDefinitionIds = this.Entities.CustomStaffMasterDataDefinitions.Select(customDataDefinition => customDataDefinition.Id).ToList();

            if (customValueDefinitionIds.Except(customStaffMasterDataDefinitionIds).Any())
            {
                throw new CustomStaffMasterDataValuesAreInvalidException();
            }

            if (customValueDefinitionIds.AnyDuplicate())
            {
                throw new CustomStaffMasterDataValuesAreInvalidException();
            }
        }

        private async Task<Staff> GetSingleStaffWithMasterDataAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // This lookup is tracked, so the edit methods can change the returned entity and save
            // it.
            var staffEntity = await this.GetStaffWithMasterDataAsQueryable().FirstOrDefaultAsync(staffEntity => staffEntity.Id == staffId, cancellationToken);

            if (staffEntity == null)
            {
                throw new StaffNotFoundException(staffId);
            }

            return staffEntity;
        }

        private IQueryable<Staff> GetStaffWithMasterDataAsQueryable()
        {
            // Includes the master data, its custom values and the user. This is what both the DTO
            // mapping and the edit methods need.
            return this.Entities.Staff
                .Include(staffEntity => staffEntity.MasterData)
                .Include(staffEntity => staffEntity.MasterData.CustomStaffMasterDataValues)
                .Include(staffEntity => staffEntity.User);
        }

        /// <inheritdoc cref="IStaffDataAccessor.GetLeaveEntitlementDefinitionOfStaffAsync"/>
        public async Task<LeaveEntitlementDefinitionDto> GetLeaveEntitlementDefinitionOfStaffAsync(long staffId, CancellationToken cancellationToken = default)
        {
            // Tracked load of the staff row only. An unknown id throws `StaffNotFoundException`.
            Staff staff = await this.Entities.Staff.FirstOrDefaultAsync(x => x.Id == staffId, cancellationToken);

            if (staff == null)
            {
                throw new StaffNotFoundException(staffId);
            }

            // A staff without a definition gives null, not an exception.
            if (!staff.LeaveEntitlementDefinitionId.HasValue)
            {
                return null;
            }

            // The lookup goes through the lazily created leave entitlement definition accessor.
            return await this.LeaveEntitlementDefinitionDataAccessor.GetLeaveEntitlementDefinitionAsync(staff.LeaveEntitlementDefinitionId.Value, cancellationToken);
        }

        /// <inheritdoc cref="IStaffDataAccessor.SetLeaveEntitlementDefinitionOfStaffAsync"/>
        public async Task<LeaveEntitlementDefinitionDto> SetLeaveEntitlementDefinitionOfStaffAsync(long staffId, long? leaveEntitlementDefinitionId, CancellationToken cancellationToken = default)
        {
            // An unknown staff throws before anything is changed.
            Staff staff = await this.Entities.Staff.FirstOrDefaultAsync(x => x.Id == staffId, cancellationToken);

            if (staff == null)
            {
                throw new StaffNotFoundException(staffId);
            }

            LeaveEntitlementDefinitionDto leaveEntitlementDefinition = null;

            // When an id is given, the definition is fetched through the other accessor before the
            // foreign key is set. This value is also what the method returns. Passing null clears
            // the assignment, and the method then returns null.
            if (leaveEntitlementDefinitionId != null)
            {
                leaveEntitlementDefinition = await this.LeaveEntitlementDefinitionDataAccessor.GetLeaveEntitlementDefinitionAsync((long)leaveEntitlementDefinitionId, cancellationToken);
            }

            staff.LeaveEntitlementDefinitionId = leaveEntitlementDefinitionId;

            try
            {
                await this.Entities.SaveChangesAsync(cancellationToken);
            }
            catch
            {
                // If saving fails and a definition id was given, the existence check runs first.
                // If that check throws, its exception replaces the original one. Otherwise the
                // original exception is rethrown unchanged.
                if (leaveEntitlementDefinitionId != null)
                {
                    await this.Entities.CheckIsLeaveEntitlementDefinitionExistingAsync((long)leaveEntitlementDefinitionId, cancellationToken);
                }
                throw;
            }

            return leaveEntitlementDefinition;
        }
    }
}
