/*
 * Manages absence causes: reading them, creating custom and predefined ones, editing, activating,
 * deleting and resetting colours. Storage is delegated to the absence cause data accessor, and
 * checks against wage type calculation templates go to the lazily resolved wage type core. The
 * create and edit paths first normalize the cause and validate it through
 * GetAbsenceCauseValidityAsync, then store it, and notify registered observers only after the
 * accessor call has returned. Bulk default creation and colour restoration run inside a
 * ReadCommitted transaction from the TransactionCore base. Observers are kept in one list, and
 * each notification hands every observer's OnNext to DefaultTaskScheduler.
 */
namespace IXSALIA.TMWeb.TMWebCore.Absence
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;

  using IXSALIA.Library.Utils.Common;
  using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
  using IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport;
  using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Absence;
  using IXSALIA.TMWeb.TMWebException.Absence;
  using IXSALIA.TMWeb.TMWebModel;
  using IXSALIA.TMWeb.TMWebModel.Absence;
  using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
  using IXSALIA.TMWeb.TMWebTransaction;
  using IXSALIA.TMWeb.TMWebUtils;
  using IXSALIA.TMWeb.TMWebUtils.Concurrency;

  /// <inheritdoc cref="IAbsenceCauseCore"/>
  public class AbsenceCauseCore : TransactionCore, IAbsenceCauseCore,
    ITMWebObservable<IList<AbsenceCauseChangedEvent>>, IObservable<IList<AbsenceCauseChangedEvent>>
  {
    /// <summary>
    /// The absence cause data accessor.
    /// </summary>
    private readonly IAbsenceCauseDataAccessor absenceCauseDataAccessor;

    /// <inheritdoc cref="IWageTypeCoreBase"/>
    private readonly Lazy<IWageTypeCoreBase> lazyWageTypeCoreBase;

    /// <inheritdoc cref="IWageTypeCoreBase"/>
    private IWageTypeCoreBase WageTypeCoreBase => this.lazyWageTypeCoreBase.Value;

    /// <summary>
    /// The observers of absence cause changes.
    /// </summary>
    private readonly IList<IObserver<IList<AbsenceCauseChangedEvent>>> absenceCauseObservers =
      new List<IObserver<IList<AbsenceCauseChangedEvent>>>();

    /// <summary>
    /// Initializes a new instance of the <see cref="AbsenceCauseCore"/> class.
    /// </summary>
    /// <param name="absenceCauseDataAccessor">The absence cause data accessor.</param>
    /// <param name="lazyWageTypeCoreBase">The wage type core base.</param>
    public AbsenceCauseCore(
      IAbsenceCauseDataAccessor absenceCauseDataAccessor, Lazy<IWageTypeCoreBase> lazyWageTypeCoreBase)
    {
      // The wage type core is not created here; the Lazy is first evaluated when
      // GetAbsenceCauseRemovabilityWithReasons reads WageTypeCoreBase, which is reached from the
      // deletability checks.
      this.absenceCauseDataAccessor = absenceCauseDataAccessor;
      this.lazyWageTypeCoreBase = lazyWageTypeCoreBase;
    }

    #region IAbsenceCauseCore implementation

    /// <inheritdoc cref="IAbsenceCauseCore.GetAbsenceCausesAsync"/>
    public Task<IEnumerable<AbsenceCauseDto>> GetAbsenceCausesAsync(
      bool? isActive = null, CancellationToken cancellationToken = default)
    {
      return this.absenceCauseDataAccessor.GetAbsenceCausesAsync(isActive, cancellationToken);
    }

    /// <inheritdoc cref="IAbsenceCauseCore.GetAbsenceCauseAsync"/>
    public Task<AbsenceCauseDto> GetAbsenceCauseAsync(long id, CancellationToken cancellationToken = default)
    {
      return this.absenceCauseDataAccessor.GetAbsenceCauseAsync(id, cancellationToken);
    }

    /// <inheritdoc cref="IAbsenceCauseCore.CreateCustomAbsenceCauseAsync"/>
    public async Task<AbsenceCauseDto> CreateCustomAbsenceCauseAsync(
      AbsenceCauseDto absenceCauseToCreate, CancellationToken cancellationToken = default)
    {
      // Whatever Type the caller set is overwritten, so this path only produces custom causes,
      // while predefined types go through CreateDefaultAbsenceCausesAsync. Upper-casing uses the
      // current culture, and a null abbreviation fails here with a NullReferenceException before
      // validation could report AbbreviationIsMissing.
      absenceCauseToCreate.Type = AbsenceCauseType.CustomAbsenceCause;
      absenceCauseToCreate.Abbreviation = absenceCauseToCreate.Abbreviation.ToUpper();

      // A fixed duration is only meaningful for CustomValue, so for any other calculation type it
      // is cleared before storing. GetAbsenceCauseValidityAsync requires the value only when
      // CustomValue is chosen.
      if (absenceCauseToCreate.DefaultValuesForAbsence.DefaultForCalculationForAbsenceDurationType !=
          CalculationForAbsenceDurationType.CustomValue)
      {
        absenceCauseToCreate.DefaultValuesForAbsence.DefaultFixedDurationValue = null;
      }

      // Validation runs before the insert, so a duplicate name or abbreviation throws and nothing
      // is stored or announced.
      await this.CheckIsAbsenceCauseValidAsync(
        absenceCauseToCreate, cancellationToken);

      AbsenceCauseDto createdAbsenceCause = await this.absenceCauseDataAccessor.CreateAbsenceCauseAsync(
        absenceCauseToCreate, cancellationToken);

      // Subscribers receive the cause as returned by the accessor rather than the input object,
      // after the insert has completed.
      this.InformSubscribers(
        ChangedEventType.Added, createdAbsenceCause);

      return createdAbsenceCause;
    }

    /// <inheritdoc cref="IAbsenceCauseCore.CreateDefaultAbsenceCausesAsync"/>
    public async Task<IEnumerable<AbsenceCauseDto>> CreateDefaultAbsenceCausesAsync(
      IEnumerable<CreateDefaultAbsenceCauseDto> defaultAbsenceCausesToCreate,
      CancellationToken cancellationToken = default)
    {
      // The notification below only runs after the whole transaction wrapper has returned.
      // Observers therefore get all created causes in one event list, or nothing if any step
      // threw.
      CheckUtils.EnsureNotNull(defaultAbsenceCausesToCreate);

      var createdDefaultAbsenceCauses = await this.CreateDefaultAbsenceCausesWithTransactionAsync(
        defaultAbsenceCausesToCreate, cancellationToken);

      this.InformSubscribers(
        ChangedEventType.Added, createdDefaultAbsenceCauses);

      return createdDefaultAbsenceCauses;
    }

    /// <summary>
    /// Creates several default absence causes with transaction.
    /// </summary>
    private async Task<IEnumerable<AbsenceCauseDto>> CreateDefaultAbsenceCausesWithTransactionAsync(
      IEnumerable<CreateDefaultAbsenceCauseDto> defaultAbsenceCausesToCreate,
      CancellationToken cancellationToken = default)
    {
      CheckUtils.EnsureNotNull(defaultAbsenceCausesToCreate);

      ////Enables several steps to be executed in one database transaction.
      return await this.GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted)
        .ExecuteWithTransactionAsync(
          async () =>
          {
            // Custom causes have no default template, so the batch is rejected up front if any
            // entry has that type, naming the first such entry. No cause has been created at that
            // point.
            var customAbsenceCauseType =
              defaultAbsenceCausesToCreate.FirstOrDefault(
                absenceCause => absenceCause.AbsenceCauseType == AbsenceCauseType.CustomAbsenceCause);

            if (customAbsenceCauseType != null)
            {
              throw new AbsenceCauseIsInvalidException(customAbsenceCauseType.Name);
            }

            // The unused types are computed once, from the causes stored before the loop starts.
            // Example: if Leave and Illness already exist, a request containing Leave throws
            // AbsenceCauseTypeIsAlreadyUsedForDefaultGenerationException while Holiday passes. Two
            // input entries of the same unused type both pass this check and are left to the name
            // and abbreviation checks.
            var unusedDefaultAbsenceCauses =
              await this.GetUnusedDefaultAbsenceCausesAsync(cancellationToken);

            var unusedAbsenceCauseTypes =
              unusedDefaultAbsenceCauses.Select(absenceCauseDefinition => absenceCauseDefinition.AbsenceCauseType)
                .ToList();

            IList<AbsenceCauseDto> createdAbsenceCauses = new List<AbsenceCauseDto>();

            foreach (var defaultAbsenceCauseToCreate in defaultAbsenceCausesToCreate)
            {
              // All returns true when none of the unused types equals the requested one. For a
              // defined non-custom type, that means a cause of that type already exists.
              if (unusedAbsenceCauseTypes.All(
                    absenceCauseType => absenceCauseType != defaultAbsenceCauseToCreate.AbsenceCauseType))
              {
                throw new AbsenceCauseTypeIsAlreadyUsedForDefaultGenerationException();
              }

              // The caller supplies only type, name and abbreviation. Colour, flags and default
              // values come from the per-type template, and IsPredefined is set to true.
              var absenceCauseToCreate = this.GenerateDefaultAbsenceCause(
                defaultAbsenceCauseToCreate.AbsenceCauseType,
                defaultAbsenceCauseToCreate.Name,
                defaultAbsenceCauseToCreate.Abbreviation);

              // Each cause is validated and inserted before the next one is built. A failure on a
              // later entry therefore throws out of the delegate after earlier entries were
              // already passed to the accessor within this transaction.
              await this.CheckIsAbsenceCauseValidAsync(
                absenceCauseToCreate, cancellationToken);

              var createdAbsenceCause = await this.absenceCauseDataAccessor.CreateAbsenceCauseAsync(
                absenceCauseToCreate, cancellationToken);

              createdAbsenceCauses.Add(createdAbsenceCause);
            }

            return createdAbsenceCauses;
          },
          nameof(this.CreateDefaultAbsenceCausesWithTransactionAsync));
    }

    /// <inheritdoc cref="IAbsenceCauseCore.DeleteAbsenceCauseAsync"/>
    public async Task<AbsenceCauseDto> DeleteAbsenceCauseAsync(long id, CancellationToken cancellationToken = default)
    {
      // The deletability check turns its own TMWebBaseException into false. This method then
      // throws a single AbsenceCauseIsNotDeletableException whatever the underlying reason was,
      // for example an absence using the cause or a wage type calculation template referencing it.
      if (!await this.IsAbsenceCauseDeletableAsync(id, cancellationToken))
      {
        throw new AbsenceCauseIsNotDeletableException(id);
      }

      AbsenceCauseDto deletedAbsenceCause = await this.absenceCauseDataAccessor.DeleteAbsenceCauseAsync(
        id, cancellationToken);

      // The Deleted event carries the DTO returned by the accessor's delete call.
      this.InformSubscribers(ChangedEventType.Deleted, deletedAbsenceCause);

      return deletedAbsenceCause;
    }

    /// <inheritdoc cref="IAbsenceCauseCore.SetAbsenceCauseStatusAsync"/>
    public async Task<AbsenceCauseDto> SetAbsenceCauseStatusAsync(
      long absenceCauseId, bool active, CancellationToken cancellationToken = default)
    {
      // The stored state is read before the status update so that subscribers receive it as the
      // previous value next to the edited cause. No validation runs on this path.
      var absenceCauseToEdit =
        await this.absenceCauseDataAccessor.GetAbsenceCauseAsync(absenceCauseId, cancellationToken);

      var editedAbsenceCause = await this.absenceCauseDataAccessor.SetAbsenceCauseStatusAsync(
        absenceCauseId, active, cancellationToken);

      this.InformSubscribersAboutEditedAbsenceCause(
        editedAbsenceCause, absenceCauseToEdit);

      return editedAbsenceCause;
    }

    /// <inheritdoc cref="IAbsenceCauseCore.SetAlwaysChangeableValuesOfAbsenceCauseAsync"/>
    public async Task<AbsenceCauseDto> SetAlwaysChangeableValuesOfAbsenceCauseAsync(
      long absenceCauseId, DefaultValuesForAbsenceDto defaultValuesForAbsence,
      CancellationToken cancellationToken = default)
    {
      // The same record is read twice: absenceCauseToEdit is passed to subscribers as the previous
      // state, while absenceCause has its default values replaced and is saved. The new values are
      // stored without CheckIsAbsenceCauseValidAsync and regardless of whether the cause is
      // predefined or has absences.
      var absenceCauseToEdit =
        await this.absenceCauseDataAccessor.GetAbsenceCauseAsync(absenceCauseId, cancellationToken);

      var absenceCause = await this.absenceCauseDataAccessor.GetAbsenceCauseAsync(
        absenceCauseId, cancellationToken);

      absenceCause.DefaultValuesForAbsence = defaultValuesForAbsence;

      var editedAbsenceCause = await this.absenceCauseDataAccessor.EditAbsenceCauseAsync(
        absenceCause, cancellationToken);

      // Inform subscribers about changed values.
      this.InformSubscribersAboutEditedAbsenceCause(
        editedAbsenceCause, absenceCauseToEdit);

      return editedAbsenceCause;
    }

    /// <inheritdoc cref="IAbsenceCauseCore.EditAbsenceCauseAsync"/>
    public async Task<AbsenceCauseDto> EditAbsenceCauseAsync(
      AbsenceCauseDto absenceCauseWithEditedValues, CancellationToken cancellationToken = default)
    {
      // This is the same normalization as on create: a fixed duration is kept only for
      // CustomValue. It mutates the caller's object, including the causes that
      // RestoreDefaultColorsOfAbsenceCausesAsync passes in after reading them.
      if (absenceCauseWithEditedValues.DefaultValuesForAbsence.DefaultForCalculationForAbsenceDurationType != CalculationForAbsenceDurationType.CustomValue)
      {
        absenceCauseWithEditedValues.DefaultValuesForAbsence.DefaultFixedDurationValue = null;
      }

      // Validation precedes the lookup. The uniqueness checks exclude the cause's own Id, so
      // keeping the current name or abbreviation is not a conflict.
      await this.CheckIsAbsenceCauseValidAsync(
        absenceCauseWithEditedValues, cancellationToken);

      var existingAbsenceCause = await this.GetAbsenceCauseAsync(
        absenceCauseWithEditedValues.Id, cancellationToken);

      // A cause is locked for these two flags when it is predefined or when at least one absence
      // uses it; other fields may still change. Example: a predefined Leave cause edited with
      // IsRelevantForLeaveCalculation switched from true to false throws
      // AbsenceCauseCouldNotBeEditedException, while a colour change passes. This is the condition
      // that IsAbsenceCauseFullyEditableAsync reports.
      if (existingAbsenceCause.IsPredefined || await this.absenceCauseDataAccessor.IsAbsenceOfCauseExistentAsync(existingAbsenceCause.Id, cancellationToken))
      {
        if (existingAbsenceCause.IsOnlyInformational != absenceCauseWithEditedValues.IsOnlyInformational || existingAbsenceCause.IsRelevantForLeaveCalculation != absenceCauseWithEditedValues.IsRelevantForLeaveCalculation)
        {
          throw new AbsenceCauseCouldNotBeEditedException(absenceCauseWithEditedValues.Id, absenceCauseWithEditedValues.Name);
        }
      }

      // Never change the absence cause type.
      absenceCauseWithEditedValues.Type = existingAbsenceCause.Type;

      // Never change the flag for predefined absence cause.
      absenceCauseWithEditedValues.IsPredefined = existingAbsenceCause.IsPredefined;

      // Edit absence cause in database.
      var editedAbsenceCause =
        await this.absenceCauseDataAccessor.EditAbsenceCauseAsync(
          absenceCauseWithEditedValues, cancellationToken);

      // Inform subscribers about changed values.
      this.InformSubscribersAboutEditedAbsenceCause(
        editedAbsenceCause, existingAbsenceCause);

      return editedAbsenceCause;
    }

    /// <inheritdoc cref="ICoreIsObjectDeletable{TObject, TId}.IsObjectDeletableAsync(TId, CancellationToken)"/>
    private async Task CheckIsAbsenceCauseDeletableAsync(
      long absenceCauseId, CancellationToken cancellationToken = default)
    {
      // Any absence recorded with this cause blocks deletion before the wage type check runs.
      if (await this.absenceCauseDataAccessor.IsAbsenceOfCauseExistentAsync(absenceCauseId, cancellationToken))
      {
        throw new AbsenceCauseIsNotDeletableException(absenceCauseId);
      }

      // Every branch of the switch throws, so any single reason blocks deletion and the loop never
      // gets past the first one; the switch only chooses the exception type. An empty reason list
      // lets the method complete, which counts as deletable.
      var objectManipulabilityDto = this.GetAbsenceCauseRemovabilityWithReasons(absenceCauseId);

      foreach (var manipulabilityReason in objectManipulabilityDto.Reasons)
      {
        switch (manipulabilityReason.ManipulabilityReasonType)
        {
          case ManipulabilityReasonType.UsedInCalculationTemplateOfWageType:
            throw new AbsenceCauseUsedInCalculationTemplateOfWageTypeException();

          case ManipulabilityReasonType.Free:
          case ManipulabilityReasonType.MinimumImpact:
          case ManipulabilityReasonType.IsPredefined:
          default:
            throw new AbsenceCauseIsNotDeletableException(absenceCauseId);
        }
      }
    }

    /// <inheritdoc cref="ICoreIsObjectDeletable{TObject, TId}.IsObjectDeletableAsync(TId, CancellationToken)"/>
    public async Task<bool> IsAbsenceCauseDeletableAsync(long id, CancellationToken cancellationToken = default)
    {
      // Turns the throwing check into a boolean: a TMWebBaseException from the check yields false,
      // and any other exception propagates to the caller.
      try
      {
        await this.CheckIsAbsenceCauseDeletableAsync(id, cancellationToken);
      }
      catch (TMWebException.TMWebBaseException)
      {
        return false;
      }

      return true;
    }

    /// <inheritdoc cref="ICoreIsObjectDeletable{TObject, TId}.IsObjectDeletableAsync(TId, CancellationToken)"/>
    public Task<bool> IsAbsenceCauseDeletableAsync(
      AbsenceCauseDto absenceCause, CancellationToken cancellationToken = default)
    {
      // Only the Id of the DTO is used; its other fields are not consulted.
      CheckUtils.EnsureNotNull(absenceCause);

      return this.IsAbsenceCauseDeletableAsync(absenceCause.Id, cancellationToken);
    }

    /// <summary>
    /// Return a value whether the specified absence cause is fully editable or only partially editable.
    /// </summary>
    /// <param name="id">The absence cause's id.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the asynchronous function.</param>
    /// <returns>
    /// <c>True</c> if the absence cause can be edited completely;
    /// <c>false</c> if it may not be changed since absences exist.
    /// </returns>
    public async Task<bool> IsAbsenceCauseFullyEditableAsync(long id, CancellationToken cancellationToken = default)
    {
      // Loads the cause to read IsPredefined and then checks for absences. Fully editable means
      // neither condition holds, the same condition under which EditAbsenceCauseAsync locks
      // IsOnlyInformational and IsRelevantForLeaveCalculation.
      var absenceCause = await this.GetAbsenceCauseAsync(id, cancellationToken);

      return !absenceCause.IsPredefined &&
             !await this.absenceCauseDataAccessor.IsAbsenceOfCauseExistentAsync(absenceCause.Id, cancellationToken);
    }

    /// <summary>
    /// Applies the same rule as the id overload but uses the caller's IsPredefined value instead of
    /// reloading it. absenceCause is not null-checked, so null ends in a NullReferenceException.
    /// </summary>
    public async Task<bool> IsAbsenceCauseFullyEditableAsync(AbsenceCauseDto absenceCause, CancellationToken cancellationToken = default)
    {
      return !absenceCause.IsPredefined &&
             !await this.absenceCauseDataAccessor.IsAbsenceOfCauseExistentAsync(absenceCause.Id, cancellationToken);
    }

    /// <inheritdoc cref="IAbsenceCauseCore.IsAbbreviationForAbsenceCauseAlreadyUsedAsync"/>
    public Task<bool> IsAbbreviationForAbsenceCauseAlreadyUsedAsync(
      string abbreviation, long excludedAbsenceCause = 0, CancellationToken cancellationToken = default)
    {
      // GetAbsenceCauseValidityAsync passes the cause's own Id as excludedAbsenceCause here.
      return this.absenceCauseDataAccessor.IsAbbreviationForAbsenceCauseAlreadyUsedAsync(
        abbreviation, excludedAbsenceCause, cancellationToken);
    }

    /// <inheritdoc cref="IAbsenceCauseCore.IsNameForAbsenceCauseAlreadyUsedAsync"/>
    public Task<bool> IsNameForAbsenceCauseAlreadyUsedAsync(
      string name, long excludedAbsenceCause, CancellationToken cancellationToken = default)
    {
      return this.absenceCauseDataAccessor.IsNameForAbsenceCauseAlreadyUsedAsync(
        name, excludedAbsenceCause, cancellationToken);
    }

    /// <inheritdoc cref="IAbsenceCauseCore.RestoreDefaultColorsOfAbsenceCausesAsync"/>
    public async Task RestoreDefaultColorsOfAbsenceCausesAsync(CancellationToken cancellationToken = default)
    {
      //Enables several steps to be executed in one database transaction.
      await this.GenerateTransactionHandlerWrapper(System.Data.IsolationLevel.ReadCommitted)
        .ExecuteWithTransactionAsync(
          async () =>
          {
            // All causes are loaded inside the transaction. Custom ones keep their colour because
            // they have no default, and GetDefaultColorForAbsenceCauseType would throw for them.
            var absenceCauses = await this.GetAbsenceCausesAsync(null, cancellationToken);

            foreach (var absenceCause in absenceCauses)
            {
              if (absenceCause.Type != AbsenceCauseType.CustomAbsenceCause)
              {
                // The colour is looked up by Id, which reloads the cause to read its Type, and the
                // whole cause is then saved through EditAbsenceCauseAsync. Each cause is therefore
                // revalidated and triggers its own edit notification while the transaction is
                // still open.
                absenceCause.Color = await this.GetDefaultColorForAbsenceCauseAsync(
                  absenceCause.Id, cancellationToken);

                await this.EditAbsenceCauseAsync(absenceCause, cancellationToken);
              }
            }
          },
          nameof(this.RestoreDefaultColorsOfAbsenceCausesAsync));
    }

    /// <inheritdoc cref="IAbsenceCauseCore.GetDefaultColorForAbsenceCauseAsync"/>
    public async Task<Color> GetDefaultColorForAbsenceCauseAsync(long id, CancellationToken cancellationToken = default)
    {
      var absenceCause = await this.GetAbsenceCauseAsync(id, cancellationToken);

      // Throws InvalidOperationException for a custom cause and NotSupportedException for a type
      // with no colour mapping.
      return this.GetDefaultColorForAbsenceCauseType(absenceCause.Type);
    }

    /// <inheritdoc cref="IAbsenceCauseCore.GetUnusedDefaultAbsenceCausesAsync"/>
    public async Task<IEnumerable<AbsenceCauseDefinitionDto>> GetUnusedDefaultAbsenceCausesAsync(
      CancellationToken cancellationToken = default)
    {
      // Each type that has no stored cause becomes a definition marked ShouldBeCreated.
      // CreateDefaultAbsenceCausesWithTransactionAsync reuses this list to decide which requested
      // types are allowed.
      var unusedAbsenceCauseTypes = await this.GetUnusedAbsenceCauseTypesAsync(
        cancellationToken);

      IList<AbsenceCauseDefinitionDto> absenceCauseDefinitions =
        new List<AbsenceCauseDefinitionDto>();

      foreach (var unusedAbsenceCauseType in unusedAbsenceCauseTypes)
      {
        AbsenceCauseDefinitionDto absenceCauseDefinition =
          new AbsenceCauseDefinitionDto
          {
            AbsenceCauseType = unusedAbsenceCauseType,
            ShouldBeCreated = true
          };

        absenceCauseDefinitions.Add(absenceCauseDefinition);
      }

      return absenceCauseDefinitions;
    }

    /// <inheritdoc cref="IAbsenceCauseCore.IsAnyAbsenceCauseExistingAsync"/>
    public Task<bool> IsAnyAbsenceCauseExistingAsync(
      CancellationToken cancellationToken = default)
    {
      return this.absenceCauseDataAccessor.IsAnyAbsenceCauseExistingAsync(cancellationToken);
    }

    /// <inheritdoc cref="IAbsenceCauseCore.GetAbsenceCauseRemovabilityWithReasons"/>
    public ObjectManipulabilityDto GetAbsenceCauseRemovabilityWithReasons(long absenceCauseId)
    {
      // Only one reason kind is added here, so the result is either empty or holds a single
      // UsedInCalculationTemplateOfWageType reason. Reading WageTypeCoreBase resolves the lazy
      // dependency on first use.
      var objectManipulability = new ObjectManipulabilityDto();

      // Is the absence cause used in any calculation template of any wage type.
      if (this.WageTypeCoreBase.IsAbsenceCauseUsedInAnyCalculationTemplateOfWageType(absenceCauseId))
      {
        objectManipulability.AddReason(new UsedInCalculationTemplateOfWageTypeManipulabilityReasonDto());
      }

      return objectManipulability;
    }

    #endregion IAbsenceCauseCore implementation

    /// <summary>
    /// Gets the unused absence cause types async.
    /// </summary>
    private async Task<IEnumerable<AbsenceCauseType>> GetUnusedAbsenceCauseTypesAsync(
      CancellationToken cancellationToken = default)
    {
      // The types of the causes returned for isActive null are collected and de-duplicated.
      var usedAbsenceCauseTypes =
        (await this.GetAbsenceCausesAsync(null, cancellationToken)).Select(absenceCause => absenceCause.Type)
          .Distinct();

      // Takes all enum values, removes CustomAbsenceCause, then removes the used ones. Example:
      // with Leave and Illness stored, the result is every other non-custom type.
      return EnumUtils.GetValues<AbsenceCauseType>().Except(
        new[] { AbsenceCauseType.CustomAbsenceCause }).Except(usedAbsenceCauseTypes).ToList();
    }

    /// <summary>
    /// Checks if an absence cause is valid.
    /// </summary>
    /// <param name="absenceCause">The absence cause to check.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the asynchronous function.</param>
    /// <exception cref="AbsenceCauseIsInvalidException">If the absence cause is not valid.</exception>
    private async Task CheckIsAbsenceCauseValidAsync(
      AbsenceCauseDto absenceCause, CancellationToken cancellationToken = default)
    {
      // Translates the validity result into exceptions. Valid returns silently, and any validity
      // value not listed raises NotSupportedException.
      CheckUtils.EnsureNotNull(absenceCause);

      switch (await this.GetAbsenceCauseValidityAsync(
        absenceCause, cancellationToken))
      {
        case AbsenceCauseValidityType.Valid:
          return;

        case AbsenceCauseValidityType.NameIsAlreadyUsed:
          throw new AbsenceCauseNameIsAlreadyUsedException(absenceCause.Name);

        case AbsenceCauseValidityType.AbbreviationIsAlreadyUsed:
          throw new AbsenceCauseAbbreviationIsAlreadyUsedException(absenceCause.Name);

        // The three missing-value cases share one exception type that carries only the name, so
        // callers cannot tell them apart from it.
        case AbsenceCauseValidityType.NameIsMissing:
        case AbsenceCauseValidityType.AbbreviationIsMissing:
        case AbsenceCauseValidityType.DefaultFixedDurationValueIsRequiredAndMissing:
          throw new AbsenceCauseIsInvalidException(absenceCause.Name);

        default:
          throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Gets the validity of the specified absence cause.
    /// </summary>
    /// <param name="absenceCause">The absence cause to validate.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the asynchronous function.</param>
    /// <returns>The validity of the absence cause.</returns>
    private async Task<AbsenceCauseValidityType> GetAbsenceCauseValidityAsync(
      AbsenceCauseDto absenceCause, CancellationToken cancellationToken = default)
    {
      CheckUtils.EnsureNotNull(absenceCause);

      // Checks run in a fixed order and the first failure wins. Example: a cause with an empty
      // name and a duplicate abbreviation reports NameIsMissing, and both uniqueness queries are
      // skipped.
      if (string.IsNullOrEmpty(absenceCause.Name))
      {
        return AbsenceCauseValidityType.NameIsMissing;
      }

      if (string.IsNullOrEmpty(absenceCause.Abbreviation))
      {
        return AbsenceCauseValidityType.AbbreviationIsMissing;
      }

      // Passing the cause's own Id lets an edited cause keep its current name and abbreviation.
      if (await this.IsNameForAbsenceCauseAlreadyUsedAsync(absenceCause.Name, absenceCause.Id, cancellationToken))
      {
        return AbsenceCauseValidityType.NameIsAlreadyUsed;
      }

      if (await this.IsAbbreviationForAbsenceCauseAlreadyUsedAsync(absenceCause.Abbreviation, absenceCause.Id, cancellationToken))
      {
        return AbsenceCauseValidityType.AbbreviationIsAlreadyUsed;
      }

      // This rule pairs with the clearing done in the create and edit paths: CustomValue needs a
      // fixed duration, and for any other type the value was cleared beforehand. A zero TimeSpan
      // still counts as present.
      if (absenceCause.DefaultValuesForAbsence.DefaultForCalculationForAbsenceDurationType ==
          CalculationForAbsenceDurationType.CustomValue)
      {
        if (!absenceCause.DefaultValuesForAbsence.DefaultFixedDurationValue.HasValue)
        {
          return AbsenceCauseValidityType.DefaultFixedDurationValueIsRequiredAndMissing;
        }
      }

      return AbsenceCauseValidityType.Valid;
    }

    /// <summary>
    /// Generates the default absence cause.
    /// </summary>
    /// <param name="absenceCauseType">Type of the absence cause.</param>
    /// <param name="name">The name.</param>
    /// <param name="abbreviation">The abbreviation.</param>
    /// <returns>The default absence cause.</returns>
    /// <exception cref="System.InvalidOperationException">The absence cause type cannot be custom.</exception>
    /// <exception cref="System.NotSupportedException"></exception>
    private AbsenceCauseDto GenerateDefaultAbsenceCause(
      AbsenceCauseType absenceCauseType, string name, string abbreviation)
    {
      // Sets the base template shared by all default types: active, predefined, not informational,
      // not leave-relevant, with empty default values. The colour is computed in the initializer,
      // so for CustomAbsenceCause GetDefaultColorForAbsenceCauseType already throws before the
      // switch below is reached.
      CheckUtils.EnsureNotNull(absenceCauseType, name, abbreviation);

      var absenceCause = new AbsenceCauseDto(name, abbreviation)
      {
        Color = this.GetDefaultColorForAbsenceCauseType(absenceCauseType),
        DefaultValuesForAbsence = new DefaultValuesForAbsenceDto
        {
        },
        IsActive = true,
        IsOnlyInformational = false,
        IsPredefined = true,
        IsRelevantForLeaveCalculation = false,
        Type = absenceCauseType,
      };

      // Each type then adjusts only the fields that differ from the base template. Types grouped
      // without changes keep the template as it is, and an enum value not listed raises
      // NotSupportedException.
      switch (absenceCauseType)
      {
        case AbsenceCauseType.Leave:
          absenceCause.IsRelevantForLeaveCalculation = true;
          break;

        case AbsenceCauseType.Consultation:
          absenceCause.DefaultValuesForAbsence.IsDefaultOnlyValidAtWorkingDays = true;
          break;

        case AbsenceCauseType.MaternityProtection:
        case AbsenceCauseType.Unemployable:
        case AbsenceCauseType.IllnessWithoutPaymentContinuation:
        case AbsenceCauseType.Illness:
          absenceCause.DefaultValuesForAbsence.DefaultForCalculationForAbsenceDurationType =
            CalculationForAbsenceDurationType.AutoFullOrHalfAllocatedTime;
          break;

        case AbsenceCauseType.UnpaidLeave:
        case AbsenceCauseType.ParentalLeave:
        case AbsenceCauseType.IllnessOfChild:
          absenceCause.IsOnlyInformational = true;
          break;

        // Validation requires a fixed duration when CustomValue is chosen, so the template sets
        // TimeSpan.Zero to keep the generated cause valid.
        case AbsenceCauseType.OvertimeCompensation:
          absenceCause.DefaultValuesForAbsence.DefaultForCalculationForAbsenceDurationType =
            CalculationForAbsenceDurationType.CustomValue;
          absenceCause.DefaultValuesForAbsence.DefaultFixedDurationValue = TimeSpan.Zero;
          absenceCause.DefaultValuesForAbsence.DefaultDayEvaluation = AbsenceDayEvaluationType.AsCredited;
          break;

        case AbsenceCauseType.CustomAbsenceCause:
          throw new InvalidOperationException("cannot import default values for custom absence cause");

        case AbsenceCauseType.WithoutExcuse:
        case AbsenceCauseType.Holiday:
        case AbsenceCauseType.VocationalSchool:
        case AbsenceCauseType.Flexday:
        case AbsenceCauseType.HomeOffice:
        case AbsenceCauseType.ShortTimeWorking:
        case AbsenceCauseType.OfficialTrip:
        case AbsenceCauseType.SpecialLeave:
        case AbsenceCauseType.TheCure:
        case AbsenceCauseType.Training:
          break;

        default:
          throw new NotSupportedException();
      }

      return absenceCause;
    }

    /// <summary>
    /// Gets the default color for absence cause type.
    /// </summary>
    /// <param name="absenceCauseType">Type of the absence cause.</param>
    /// <returns>The default color for the absence cause type.</returns>
    /// <exception cref="System.InvalidOperationException">The absence cause type cannot be custom.</exception>
    /// <exception cref="System.NotSupportedException"></exception>
    private Color GetDefaultColorForAbsenceCauseType(AbsenceCauseType absenceCauseType)
    {
      // Maps each predefined type to a fixed colour, used both when generating defaults and when
      // restoring colours. Custom causes have no default and raise InvalidOperationException;
      // unmapped values raise NotSupportedException.
      switch (absenceCauseType)
      {
        case AbsenceCauseType.Leave:
          return Color.Blue;

        case AbsenceCauseType.Holiday:
          return Color.MidnightBlue;

        case AbsenceCauseType.Consultation:
          return Color.Khaki;

        case AbsenceCauseType.VocationalSchool:
          return Color.Magenta;

        case AbsenceCauseType.MaternityProtection:
          return Color.Red;

        case AbsenceCauseType.WithoutExcuse:
          return Color.HotPink;

        case AbsenceCauseType.SpecialLeave:
          return Color.MediumPurple;

        case AbsenceCauseType.Unemployable:
          return Color.Olive;

        case AbsenceCauseType.UnpaidLeave:
          return Color.Indigo;

        case AbsenceCauseType.ShortTimeWorking:
          return Color.Thistle;

        case AbsenceCauseType.ParentalLeave:
          return Color.SaddleBrown;

        case AbsenceCauseType.IllnessOfChild:
          return Color.LightSlateGray;

        case AbsenceCauseType.Flexday:
          return Color.Lavender;

        case AbsenceCauseType.HomeOffice:
          return Color.Aquamarine;

        case AbsenceCauseType.TheCure:
          return Color.Orange;

        case AbsenceCauseType.IllnessWithoutPaymentContinuation:
          return Color.DimGray;

        case AbsenceCauseType.OfficialTrip:
          return Color.SeaGreen;

        case AbsenceCauseType.OvertimeCompensation:
          return Color.Maroon;

        case AbsenceCauseType.Training:
          return Color.Coral;

        case AbsenceCauseType.Illness:
          return Color.Yellow;

        case AbsenceCauseType.CustomAbsenceCause:
          throw new InvalidOperationException("cannot get default color for custom absence cause type");

        default:
          throw new NotSupportedException();
      }
    }

    #region Observable pattern

    /// <summary>
    /// Registers each observer through Subscribe, so duplicates are skipped. The returned
    /// disposables are discarded, and a null array throws when it is enumerated.
    /// </summary>
    public void SubscribeMany(IObserver<IList<AbsenceCauseChangedEvent>>[] observers)
    {
      foreach (var observer in observers)
      {
        this.Subscribe(observer);
      }
    }

    public IDisposable Subscribe(IObserver<IList<AbsenceCauseChangedEvent>> observer)
    {
      // Contains uses the observer's equality, so subscribing the same observer twice keeps one
      // entry but still returns a new Unsubscriber. The observer list itself is handed to the
      // Unsubscriber by reference.
      if (!this.absenceCauseObservers.Contains(observer))
      {
        this.absenceCauseObservers.Add(observer);
      }

      return new Unsubscriber<IList<AbsenceCauseChangedEvent>>(this.absenceCauseObservers, observer);
    }

    /// <summary>
    /// Informs the subscribers about changes.
    /// </summary>
    /// <param name="changedEvent">The validation event.</param>
    /// <param name="absenceCause">The absence cause.</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    private void InformSubscribers(
      ChangedEventType changedEvent,
      AbsenceCauseDto absenceCause)
    {
      // Wraps the single cause into a one-element sequence so that single and bulk additions build
      // their events the same way.
      CheckUtils.EnsureNotNull(absenceCause);
      this.InformSubscribers(changedEvent, absenceCause.ToEnumerable());
    }

    /// <summary>
    /// Informs the subscribers about changes.
    /// </summary>
    /// <param name="changedEvent">The validation event.</param>
    /// <param name="absenceCauses">The absence causes.</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    private void InformSubscribers(
      ChangedEventType changedEvent,
      IEnumerable<AbsenceCauseDto> absenceCauses)
    {
      CheckUtils.EnsureNotNull(absenceCauses);

      // The event list is built once, and the same list instance is passed to every observer.
      var changedEvents =
        absenceCauses.Select(absenceCause =>
          new AbsenceCauseChangedEvent(changedEvent, absenceCause)).ToList();

      // Each OnNext is handed to DefaultTaskScheduler.StartNew instead of being called inline. The
      // foreach variable is fresh on each iteration, so each lambda captures its own observer.
      foreach (var observer in this.absenceCauseObservers)
      {
        // use async handling to reduce latency for observers
        DefaultTaskScheduler.StartNew(() => observer.OnNext(changedEvents),
          "observer pattern for absence causes");
      }
    }

    /// <summary>
    /// Informs the subscribers about edited absence cause.
    /// </summary>
    /// <param name="absenceCause">The absence cause.</param>
    /// <param name="oldAbsenceCause">The old absence cause.</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    private void InformSubscribersAboutEditedAbsenceCause(
      AbsenceCauseDto absenceCause,
      AbsenceCauseDto oldAbsenceCause)
    {
      // An edit is reported as a single event built from the new and the previous state, so
      // observers can compare the two.
      CheckUtils.EnsureNotNull(absenceCause, oldAbsenceCause);

      var absenceCauseChangedEvents =
        new AbsenceCauseChangedEvent(absenceCause, oldAbsenceCause).ToEnumerable().ToList();

      foreach (var observer in this.absenceCauseObservers)
      {
        // use async handling to reduce latency for observers
        DefaultTaskScheduler.StartNew(() => observer.OnNext(absenceCauseChangedEvents),
          "observer pattern for edited absence causes");
      }
    }

    #endregion  // Observable pattern
  }
}
