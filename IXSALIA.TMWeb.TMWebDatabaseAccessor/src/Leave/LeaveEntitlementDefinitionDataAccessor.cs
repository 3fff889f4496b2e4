/*
 * Stores and reads leave entitlement definitions and their matrix entries through the Entity
 * Framework context held by the base class, and works out whether any staff record points at a
 * definition. Create and edit first run the private DTO check, which also queries the database for
 * a clashing number. The read methods use no-tracking queries, load matrix entries per definition
 * and attach a usage flag taken from the Staff table. Edit deletes the old matrix entries in their
 * own save before importing the DTO and saving again. A static extension on the context throws
 * when no definition has a given id.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Leave;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Leave;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebException.General;
using IXSALIA.TMWeb.TMWebException.Leave.EntitlementDefinition;
using IXSALIA.TMWeb.TMWebModel.Leave;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.Leave
{
  public class LeaveEntitlementDefinitionDataAccessor : BaseDataAccessor, ILeaveEntitlementDefinitionDataAccessor
  {
    public LeaveEntitlementDefinitionDataAccessor(TMWebEntities entities)
      : base(entities)
    {
    }

    public async Task<LeaveEntitlementDefinitionDto> CreateLeaveEntitlementDefinitionAsync(LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToCreate, CancellationToken cancellationToken = default(CancellationToken))
    {
      // Validation throws before anything is added, so an invalid DTO leaves the context
      // unchanged.
      CheckLeaveEntitlementDefinitionDto(leaveEntitlementDefinitionToCreate);
      var createdLeaveEntitlementDefinition = Entities.LeaveEntitlementDefinitions.Add(new LeaveEntitlementDefinition(leaveEntitlementDefinitionToCreate));
      await Entities.SaveChangesAsync(cancellationToken);
      // The result carries no matrix entries and a usage flag of false, set here without querying
      // Staff.
      return createdLeaveEntitlementDefinition.ToDto(null, false);
    }

    public async Task<LeaveEntitlementDefinitionDto> GetLeaveEntitlementDefinitionAsync(long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default(CancellationToken))
    {
      LeaveEntitlementDefinition leaveEntitlementDefinition = await Entities.LeaveEntitlementDefinitions.AsNoTracking().FirstOrDefaultAsync(x => x.Id == leaveEntitlementDefinitionId, cancellationToken);
      if (leaveEntitlementDefinition == null)
      {
        throw new LeaveEntitlementDefinitionNotFoundException();
      }
      // Matrix entries are a separate query keyed by DefinitionId and are passed to ToDto next to
      // the entity.
      IEnumerable<LeaveEntitlementDefinitionMatrixEntry> matrixEntries = await Entities.LeaveEntitlementDefinitionMatrixEntries.AsNoTracking().Where(x => x.DefinitionId == leaveEntitlementDefinitionId).ToListAsync(cancellationToken);
      bool areUsed = await IsLeaveEntitlementDefinitionUsedAsync(leaveEntitlementDefinitionId, cancellationToken);
      return leaveEntitlementDefinition.ToDto(matrixEntries, areUsed);
    }

    public async Task<IEnumerable<LeaveEntitlementDefinitionDto>> GetLeaveEntitlementDefinitionsAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      IList<LeaveEntitlementDefinitionDto> leaveEntitlementDefinitions = new List<LeaveEntitlementDefinitionDto>();
      IEnumerable<LeaveEntitlementDefinition> leaveEntitlementDefinitionsAsEntities = await Entities.LeaveEntitlementDefinitions.AsNoTracking().ToListAsync(cancellationToken);
      
      List<long> leaveEntitlementDefinitionIds = leaveEntitlementDefinitionsAsEntities.Select(x => x.Id).ToList();
      // Usage is worked out once for all ids; because the keys come from the same list, the lookup
      // below finds every definition's id.
      IDictionary<long, bool> usageOfLeaveEntitlementDefinitions = await AreLeaveEntitlementDefinitionsUsedAsync(leaveEntitlementDefinitionIds, cancellationToken);
      
      foreach (LeaveEntitlementDefinition leaveEntitlementDefinitionAsEntity in leaveEntitlementDefinitionsAsEntities)
      {
        // This runs one matrix query per definition, so N definitions cost N extra queries.
        IEnumerable<LeaveEntitlementDefinitionMatrixEntry> matrixEntries = await Entities.LeaveEntitlementDefinitionMatrixEntries.AsNoTracking().Where(x => x.DefinitionId == leaveEntitlementDefinitionAsEntity.Id).ToListAsync(cancellationToken);
        leaveEntitlementDefinitions.Add(leaveEntitlementDefinitionAsEntity.ToDto(matrixEntries, usageOfLeaveEntitlementDefinitions[leaveEntitlementDefinitionAsEntity.Id]));
      }
      return leaveEntitlementDefinitions;
    }

    public async Task<LeaveEntitlementDefinitionDto> EditLeaveEntitlementDefinitionAsync(LeaveEntitlementDefinitionDto leaveEntitlementDefinitionToEdit, CancellationToken cancellationToken = default(CancellationToken))
    {
      // With isEdit set, the number uniqueness check ignores the row with this DTO's own Id.
      CheckLeaveEntitlementDefinitionDto(leaveEntitlementDefinitionToEdit, true);
      // Loaded with tracking, unlike the read methods, so the changes ImportDto makes are written
      // by SaveChangesAsync.
      var leaveEntitlementDefinitionEntityToEdit = await Entities.LeaveEntitlementDefinitions.FirstOrDefaultAsync(x => x.Id == leaveEntitlementDefinitionToEdit.Id, cancellationToken);
      if (leaveEntitlementDefinitionEntityToEdit == null)
      {
        throw new LeaveEntitlementDefinitionNotFoundException();
      }

      IEnumerable<LeaveEntitlementDefinitionMatrixEntry> matrixEntries = await Entities.LeaveEntitlementDefinitionMatrixEntries.Where(x => x.DefinitionId == leaveEntitlementDefinitionEntityToEdit.Id).ToListAsync(cancellationToken);
      // The old matrix rows are removed and saved on their own before the DTO is imported; the
      // second save then writes only the imported values.
      Entities.LeaveEntitlementDefinitionMatrixEntries.RemoveRange(matrixEntries);
      await Entities.SaveChangesAsync(cancellationToken);

      leaveEntitlementDefinitionEntityToEdit.ImportDto(leaveEntitlementDefinitionToEdit);
      await Entities.SaveChangesAsync(cancellationToken);

      bool areUsed = await IsLeaveEntitlementDefinitionUsedAsync(leaveEntitlementDefinitionToEdit.Id, cancellationToken);
      // The returned DTO has no matrix entries, but its usage flag is queried again.
      return leaveEntitlementDefinitionEntityToEdit.ToDto(null, areUsed);
    }

    public async Task<LeaveEntitlementDefinitionDto> DeleteLeaveEntitlementDefinitionAsync(long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default(CancellationToken))
    {
      LeaveEntitlementDefinition leaveEntitlementDefinitionEntityToDelete = await Entities.LeaveEntitlementDefinitionsWithAssignedStaff.FirstOrDefaultAsync(x => x.Id == leaveEntitlementDefinitionId, cancellationToken);
      if (leaveEntitlementDefinitionEntityToDelete == null)
      {
        throw new LeaveEntitlementDefinitionNotFoundException();
      }
      // The DTO is built before Remove, so the caller gets a snapshot of the row, with its usage
      // flag, as it was before deletion.
      bool areUsed = await IsLeaveEntitlementDefinitionUsedAsync(leaveEntitlementDefinitionEntityToDelete.Id, cancellationToken);
      LeaveEntitlementDefinitionDto deletedLeaveEntitlementDefinition = leaveEntitlementDefinitionEntityToDelete.ToDto(null, areUsed);
      Entities.LeaveEntitlementDefinitions.Remove(leaveEntitlementDefinitionEntityToDelete);
      await Entities.SaveChangesAsync(cancellationToken);
      return deletedLeaveEntitlementDefinition;
    }

    public Task<bool> IsLeaveEntitlementDefinitionUsedAsync(long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default(CancellationToken))
    {
      // True when at least one staff row has this definition id.
      return Entities.Staff.AnyAsync(x => x.LeaveEntitlementDefinitionId == leaveEntitlementDefinitionId, cancellationToken);
    }

    public async Task<IDictionary<long, bool>> AreLeaveEntitlementDefinitionsUsedAsync(IEnumerable<long> leaveEntitlementDefinitionIds, CancellationToken cancellationToken = default(CancellationToken))
    {
      // Passing null throws here.
      CheckUtils.EnsureNotNull(leaveEntitlementDefinitionIds);

      // Loads every staff member's definition id, nulls included, into memory with one query
      // instead of one per id.
      List<long?> usedLeaveEntitlementDefinitions = await Entities.Staff.Select(x => x.LeaveEntitlementDefinitionId).ToListAsync(cancellationToken);

      // Example: staff ids [3, null, 3] and input [3, 7] give {3: true, 7: false}. A duplicate id
      // in the input makes ToDictionary throw ArgumentException.
      return leaveEntitlementDefinitionIds.ToDictionary(
              leaveEntitlementDefinitionId => leaveEntitlementDefinitionId, 
              leaveEntitlementDefinitionId => usedLeaveEntitlementDefinitions.Contains(leaveEntitlementDefinitionId));
    }

    public async Task<IEnumerable<long>> GetStaffWithAssignedLeaveEntitlementDefinitionAsync(long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default(CancellationToken))
    {
      // Returns staff ids, not definition ids; an id no staff member uses gives an empty list.
      return await Entities.Staff.AsNoTracking().Where(x => x.LeaveEntitlementDefinitionId == leaveEntitlementDefinitionId).Select(x => x.Id).ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Checks run in order, and the first failure throws, so a DTO with a used number and a bad
    /// name reports the number clash.
    /// </summary>
    private void CheckLeaveEntitlementDefinitionDto(LeaveEntitlementDefinitionDto leaveEntitlementDefinition, bool isEdit = false)
    {
      CheckUtils.EnsureNotNull(leaveEntitlementDefinition);

      if (leaveEntitlementDefinition == null)
      {
        throw new ArgumentNullException("the leave entitlement definition is null");
      }

      // Name must be non-null before its Length is read below.
      if (leaveEntitlementDefinition.Name == null)
      {
        throw new ArgumentNullException("the leave entitlement definition name is null");
      }

      if (leaveEntitlementDefinition.Matrix == null)
      {
        throw new ArgumentNullException("the leave entitlement definition matrix is null");
      }

      {  
        // The number must be unique. On edit the rule being edited is not counted against itself.
        if (Entities.LeaveEntitlementDefinitions.Any(x => x.Number == leaveEntitlementDefinition.Number && (!isEdit || x.Id != leaveEntitlementDefinition.Id)))
        {
          throw new NumberIsAlreadyUsedException();
        }
      }

      // The number must be at least 1; zero and negatives are rejected, but only after the
      // uniqueness query has run.
      if (leaveEntitlementDefinition.Number <= 0)
      {
        throw new ArgumentException("the leave entitlement definition number is <= 0");
      }

      // Up to 50 characters pass; a 51-character name throws.
      if (leaveEntitlementDefinition.Name.Length > 50)
      {
        throw new ArgumentException("the leave entitlement definition name is > 50 character");
      }

      // Zero is allowed; only negative values are rejected.
      if (leaveEntitlementDefinition.SpecialEntitlementForDisability < 0)
      {
        throw new ArgumentException("the leave entitlement definition special entitlement for disability is a negative number");
      }

      // The allowed range is 0 to 12 inclusive, so 12 passes and 13 or -1 throws.
      if (leaveEntitlementDefinition.AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement < 0 || leaveEntitlementDefinition.AmountOfFullMonthsForReceivingFullBasicLeaveEntitlement > 12)
      {
        throw new ArgumentException("the leave entitlement amount of months is not a month");
      }
    }
  }

  public static class TMWebLeaveEntitlementDefinitionExtensions
  {
    /// <summary>
    /// Checks that the id exists with an AnyAsync query, without loading the row, and throws the
    /// same not-found exception as the accessor methods.
    /// </summary>
    public static async Task CheckIsLeaveEntitlementDefinitionExistingAsync(this TMWebEntities entities, long leaveEntitlementDefinitionId, CancellationToken cancellationToken = default(CancellationToken))
    {
      if (!await entities.LeaveEntitlementDefinitions.AnyAsync(x => x.Id == leaveEntitlementDefinitionId, cancellationToken))
      {
        throw new LeaveEntitlementDefinitionNotFoundException();
      }
    }
  }
}
