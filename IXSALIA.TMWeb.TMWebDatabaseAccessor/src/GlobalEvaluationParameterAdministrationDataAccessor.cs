/*
 * Reads, creates, edits and deletes global evaluation parameter settings through the shared Entity
 * Framework context, converting between entities and DTOs. Every lookup goes through one query
 * that eagerly loads each settings row's global evaluation parameters, so the mapping methods can
 * read them. Each write saves once. If the save throws, the catch runs existence checks on the
 * settings row and, where set, the premium regulation before the original exception is rethrown. A
 * missing settings id throws GlobalEvaluationParametersSettingsNotFoundException.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.EvaluationParameter;
using IXSALIA.TMWeb.TMWebException.EvaluationParameter;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor;
public class GlobalEvaluationParameterAdministrationDataAccessor(TMWebEntities entities) : BaseDataAccessor(entities), IGlobalEvaluationParameterAdministrationDataAccessor
{
  public async Task<GlobalEvaluationParametersSettingsDto> CreateGlobalEvaluationParametersSettingsAsync(GlobalEvaluationParametersSettingsDto globalEvaluationParametersSettings, CancellationToken cancellationToken = default)
  {
    GlobalEvaluationParametersSettings globalEvaluationParametersSettingsAsEntity = new(globalEvaluationParametersSettings);
    // The entity returned by Add is kept so that, once the save has run, ToDto reflects any values
    // the database generated for it.
    GlobalEvaluationParametersSettings addedSettings = Entities.GlobalEvaluationParametersSettings.Add(globalEvaluationParametersSettingsAsEntity);
    try
    {
      await Entities.SaveChangesAsync(cancellationToken);
    }
    catch
    {
      // The null-forgiving operator assumes PremiumParameters is present. The regulation check
      // runs only when a regulation id was supplied, so a missing regulation can be reported
      // before the save error.
      if (globalEvaluationParametersSettings.GlobalEvaluationParameters.PremiumParameters!.PremiumRegulationId.HasValue)
        await EntitiesUtils.CheckIsPremiumRegulationExistingAsync(Entities, globalEvaluationParametersSettings.GlobalEvaluationParameters.PremiumParameters.PremiumRegulationId.Value, cancellationToken);

      // A bare throw rethrows the original save exception with its stack trace if neither check
      // threw.
      throw;
    }

    return addedSettings.ToDto()!;
  }

  public async Task<GlobalEvaluationParametersSettingsDto> DeleteGlobalEvaluationParametersSettingsAsync(long id, CancellationToken cancellationToken = default)
  {
    // Unlike the read methods, this query is tracked, because Remove needs an attached entity.
    GlobalEvaluationParametersSettings settingsToDelete = await GetGlobalEvaluationParametersSettingsAsQuerable().FirstOrDefaultAsync(entry => entry.Id == id, cancellationToken) ??
                                                          throw new GlobalEvaluationParametersSettingsNotFoundException(id);

    // The DTO is built before the removals, so the caller gets the row as it was before deletion.
    GlobalEvaluationParametersSettingsDto deletedSettingsAsDto = settingsToDelete.ToDto()!;

    // The parameters row is removed explicitly along with its settings, and both deletions go
    // through the single save below.
    Entities.GlobalEvaluationParameters.Remove(settingsToDelete.GlobalEvaluationParameters);
    Entities.GlobalEvaluationParametersSettings.Remove(settingsToDelete);

    try
    {
      await Entities.SaveChangesAsync(cancellationToken);
    }
    catch
    {
      // If the row is gone, for example deleted in between, this reports not-found instead of the
      // raw save error.
      await CheckIsGlobalEvaluationParametersSettingsExistingAsync(id, cancellationToken);

      throw;
    }

    return deletedSettingsAsDto;
  }

  public async Task<GlobalEvaluationParametersSettingsDto> EditGlobalEvaluationParametersSettingsAsync(GlobalEvaluationParametersSettingsDto globalEvaluationParametersSettings, CancellationToken cancellationToken = default)
  {
    CheckUtils.EnsureNotNull(globalEvaluationParametersSettings);

    GlobalEvaluationParametersSettings settingsToUpdate = await GetGlobalEvaluationParametersSettingsAsQuerable().FirstOrDefaultAsync(entry => entry.Id == globalEvaluationParametersSettings.Id, cancellationToken) ??
                                                          throw new GlobalEvaluationParametersSettingsNotFoundException(globalEvaluationParametersSettings.Id);

    // A null date leaves the stored one unchanged. DateTime takes the clock time as written and
    // drops the offset, so 08:00 at +02:00 is stored as 08:00.
    if (globalEvaluationParametersSettings.FirstDayOfValidityPeriod.HasValue)
      settingsToUpdate.FirstDayOfValidityPeriod = globalEvaluationParametersSettings.FirstDayOfValidityPeriod.Value.DateTime;

    // This relies on the Include in the shared query having loaded the parameters. The tracked
    // entity's changes are picked up by the save below.
    settingsToUpdate.GlobalEvaluationParameters!.ImportDto(globalEvaluationParametersSettings.GlobalEvaluationParameters);

    try
    {
      await Entities.SaveChangesAsync(cancellationToken);
    }
    catch
    {
      // The settings row is checked first, so a missing settings id wins over a missing
      // regulation.
      await CheckIsGlobalEvaluationParametersSettingsExistingAsync(globalEvaluationParametersSettings.Id, cancellationToken);

      if (globalEvaluationParametersSettings.GlobalEvaluationParameters!.PremiumParameters!.PremiumRegulationId.HasValue)
        await EntitiesUtils.CheckIsPremiumRegulationExistingAsync(Entities, globalEvaluationParametersSettings.GlobalEvaluationParameters.PremiumParameters.PremiumRegulationId.Value, cancellationToken);

      throw;
    }

    return settingsToUpdate.ToDto()!;
  }

  public async Task<GlobalEvaluationParametersSettingsDto> GetGlobalEvaluationParametersSettingsAsync(long id, CancellationToken cancellationToken = default)
  {
    // AsNoTracking is used because the entity is only read and mapped, never saved.
    GlobalEvaluationParametersSettings? globalEvaluationParametersSettingsAsEntity = await GetGlobalEvaluationParametersSettingsAsQuerable().AsNoTracking().FirstOrDefaultAsync(entry => entry.Id == id, cancellationToken) ??
                                                                                     throw new GlobalEvaluationParametersSettingsNotFoundException(id);

    return globalEvaluationParametersSettingsAsEntity.ToDto()!;
  }

  public async Task<IEnumerable<GlobalEvaluationParametersSettingsDto>> GetGlobalEvaluationParametersSettingsAsync(CancellationToken cancellationToken = default)
  {
    List<GlobalEvaluationParametersSettingsDto> settingsAsDto = [];

    // All rows are loaded first and then mapped one by one in memory.
    foreach (GlobalEvaluationParametersSettings settings in await GetGlobalEvaluationParametersSettingsAsQuerable().AsNoTracking().ToListAsync(cancellationToken))
      settingsAsDto.Add(settings.ToDto()!);

    return settingsAsDto;
  }

  public async Task<bool> IsGlobalEvaluationParametersSettingsSetStartingAtDateTimeAsync(DateTime? dateTime, CancellationToken cancellationToken = default)
  {
    // This is exact equality, so a row whose start differs only in its time of day does not count.
    if (await Entities.GlobalEvaluationParametersSettings.AnyAsync(s => s.FirstDayOfValidityPeriod.Value == dateTime, cancellationToken))
      return true;

    return false;
  }

  private IQueryable<GlobalEvaluationParametersSettings> GetGlobalEvaluationParametersSettingsAsQuerable()
  {
    return Entities.GlobalEvaluationParametersSettings.Include(x => x.GlobalEvaluationParameters);
  }

  /// <summary>
  /// Returns normally when the row exists, letting the caller go on to rethrow its own exception.
  /// </summary>
  private async Task CheckIsGlobalEvaluationParametersSettingsExistingAsync(long id, CancellationToken cancellationToken = default)
  {
    if (!await IsGlobalEvaluationParametersSettingsExistingAsync(id, cancellationToken))
      throw new GlobalEvaluationParametersSettingsNotFoundException(id);
  }

  private Task<bool> IsGlobalEvaluationParametersSettingsExistingAsync(long id, CancellationToken cancellationToken = default)
  {
    return Entities.GlobalEvaluationParametersSettings.AnyAsync(entry => entry.Id == id, cancellationToken);
  }
}
