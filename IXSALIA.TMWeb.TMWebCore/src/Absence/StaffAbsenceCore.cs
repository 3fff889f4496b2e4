/*
 * Reads staff absences by month, date range or id through the data accessor, and creates, edits,
 * deletes, trims, splits or replaces them. Before any write to the accessor, the code checks that
 * the staff's time account is open over the affected interval; create and edit also reject another
 * absence of the same cause in the same range. Compound operations run inside ReadCommitted
 * transactions and trim, split or delete intersecting absences through the private
 * RemoveAbsenceAsync before the final write. After each accessor create, delete or edit, every
 * registered observer is handed a list of change events on a task started through
 * DefaultTaskScheduler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Absence;
using IXSALIA.TMWeb.TMWebException.Absence;
using IXSALIA.TMWeb.TMWebException.TimeAccount;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.Absence
{
  using IXSALIA.TMWeb.TMWebCoreInterfaces;

  /// <summary>
  /// Inherits GenerateTransactionHandlerWrapper from TransactionCore, which groups several accessor
  /// writes into one transaction. The class is also the observable side of the absence-change
  /// notifications.
  /// </summary>
  public class StaffAbsenceCore : TransactionCore, IStaffAbsenceCore
  {
    private readonly IStaffAbsenceDataAccessor staffAbsenceDataAccessor;
    private readonly IContractCore contractCore;
    private readonly IContractAnalysisCore contractAnalysisCore;
    private readonly IStaffCore staffCore;
    private readonly ITimeAccountManagementCore timeAccountCore;
    private readonly IAbsenceCauseCore absenceCauseCore;

    /// <summary>
    /// Shared by Subscribe, which adds to it, and both InformSubscribers overloads, which enumerate
    /// it. The same list instance is given to each Unsubscriber, so disposing a subscription works
    /// on this list.
    /// </summary>
    private readonly IList<IObserver<IList<StaffAbsenceChangedEvent>>> observers =
      new List<IObserver<IList<StaffAbsenceChangedEvent>>>();

    /// <summary>
    /// Only stores the collaborators and performs no null checks.
    /// ThrowDataCannotBeEditedInClosedTimeAccountTimeRangeExceptionAsync(long) tests staffCore for
    /// null and copes without it.
    /// </summary>
    public StaffAbsenceCore(
      IStaffAbsenceDataAccessor absenceDataAccessor,
      IContractCore contractCore,
      IContractAnalysisCore contractAnalysisCore,
      IStaffCore staffCore,
      ITimeAccountManagementCore timeAccountCore,
      IAbsenceCauseCore absenceCauseCore)
    {
      this.staffAbsenceDataAccessor = absenceDataAccessor;
      this.contractCore = contractCore;
      this.contractAnalysisCore = contractAnalysisCore;
      this.staffCore = staffCore;
      this.timeAccountCore = timeAccountCore;
      this.absenceCauseCore = absenceCauseCore;
    }

    /// <inheritdoc />
    public async Task<IEnumerable<StaffAbsenceDto>> GetAbsencesInMonthAsync(
      CalculationMonthDto calculationMonth,
      long? staffId = null,
      CancellationToken cancellationToken = default)
    {
      IEnumerable<StaffAbsenceDto> absences;

      // The plain calendar month is used only when no staff has a deviant month definition
      // anywhere in the month's maximal date range. Otherwise month boundaries may differ per
      // staff, so they are resolved per staff.
      if (await contractCore.IsDeviantMonthDefinitionConfiguredForAnyStaffAsync(
        calculationMonth.GetMaximalDateRange(), cancellationToken))
      {
        // With a single staff id, that staff's own month definition becomes the query frame.
        // Without one, GetAbsencesInMonthForAllStaffViaConfiguredMonthDefinitionAsync filters each
        // staff's absences against that staff's definition.
        if (staffId.HasValue)
        {
          var dateRange = await contractAnalysisCore.GetMonthDefinitionAsync(
            calculationMonth,
            staffId.Value,
            cancellationToken);

          absences = await GetAbsencesInIntervalAsync(dateRange.ToDateFrame(), staffId, cancellationToken);
        }
        else
        {
          absences = await GetAbsencesInMonthForAllStaffViaConfiguredMonthDefinitionAsync(
            calculationMonth,
            cancellationToken);
        }
      }
      else
      {
        absences = await GetAbsencesInIntervalAsync(
          calculationMonth.ToDateFrameForCalendarMonth(),
          staffId,
          cancellationToken);
      }

      // Results are sorted ascending by first day and materialised into a list. OrderBy is stable,
      // so absences starting on the same day keep the order the accessor returned.
      return absences.OrderBy(x => x.FirstDayOfAbsence.DateTime).ToList();
    }

    /// <inheritdoc />
    public Task<IEnumerable<StaffAbsenceDto>> GetAbsencesAtDateAsync(
      Date date,
      long? staffId = default,
      CancellationToken cancellationToken = default)
    {
      // A single date becomes a one-day frame from date to date, so any absence covering that day
      // intersects it.
      return this.GetAbsencesBetweenDatesAsync(date, date, staffId, cancellationToken);
    }

    /// <inheritdoc />
    public Task<IEnumerable<StaffAbsenceDto>> GetAbsencesBetweenDatesAsync(
      Date from,
      Date to,
      long? staffId = default,
      CancellationToken cancellationToken = default)
    {
      return this.GetAbsencesInIntervalAsync(
        new DateFrame(from, to),
        staffId,
        cancellationToken);
    }

    /// <inheritdoc />
    public Task<IEnumerable<StaffAbsenceDto>> GetAbsencesBetweenDatesAsync(
      Date from,
      Date to,
      IEnumerable<long> staffIds,
      CancellationToken cancellationToken = default)
    {
      // Unlike the single-staff overload, a null id list is rejected here. The call goes straight
      // to the accessor without the protected interval helper.
      CheckUtils.EnsureNotNull(staffIds);

      return this.staffAbsenceDataAccessor.GetAbsencesInIntervalAsync(
        new DateFrame(from, to),
        staffIds,
        cancellationToken);
    }

    /// <inheritdoc />
    public Task<StaffAbsenceDto> GetAbsenceAsync(long id, CancellationToken cancellationToken = default)
    {
      return this.staffAbsenceDataAccessor.GetAbsenceAsync(id, cancellationToken);
    }

    /// <inheritdoc />
    public async Task<ObjectManipulabilityDto> GetStaffAbsenceEditabilityWithReasonsAsync(
      long staffAbsenceId,
      CancellationToken cancellationToken = default)
    {
      // Loads the absence first, so its stored date frame and staff decide editability. The
      // time-account core computes the result with its reasons.
      var staffAbsence = await this.GetAbsenceAsync(staffAbsenceId, cancellationToken);

      var editabilityResult =
        await this.timeAccountCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
          staffAbsence.DateFrame,
          staffAbsence.StaffId,
          cancellationToken);

      return editabilityResult;
    }

    /// <summary>
    /// Uses the same time-account manipulability query as the editability check. Both answers
    /// depend only on the stored absence's date frame and staff.
    /// </summary>
    public async Task<ObjectManipulabilityDto> GetStaffAbsenceRemovabilityWithReasonsAsync(
      long staffAbsenceId,
      CancellationToken cancellationToken = default)
    {
      var staffAbsence = await this.GetAbsenceAsync(staffAbsenceId, cancellationToken);

      var removabilityResult =
        await this.timeAccountCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
          staffAbsence.DateFrame,
          staffAbsence.StaffId,
          cancellationToken);

      return removabilityResult;
    }

    /// <inheritdoc />
    public async Task<StaffAbsenceDto> CreateAbsenceAsync(
      StaffAbsenceDto absenceToCreate,
      CancellationToken cancellationToken = default)
    {
      // The duplicate-cause check runs before the time-account check. So when both would fail, the
      // duplicate exception is the one thrown.
      await this.CheckForAlreadyExistingAbsencesAsync(absenceToCreate, cancellationToken);

      await this.CheckIsTimeAccountOpenedInTimeRangeOfAbsenceAsync(absenceToCreate, cancellationToken);

      var createdAbsence = await this.staffAbsenceDataAccessor.CreateAbsenceAsync(
        absenceToCreate,
        cancellationToken);

      // Subscribers receive the DTO returned by the accessor, not the input DTO.
      this.InformSubscribers(ChangedEventType.Added, createdAbsence);

      return createdAbsence;
    }

    /// <inheritdoc />
    public async Task<StaffAbsenceDto> CreateAbsenceAndRemoveExistentAbsencesAsync(
      StaffAbsenceDto absenceToCreate,
      CancellationToken cancellationToken = default)
    {
      // The time-account check runs before the transaction opens. CreateAbsenceAsync repeats it
      // inside the transaction.
      await this.CheckIsTimeAccountOpenedInTimeRangeOfAbsenceAsync(absenceToCreate, cancellationToken);

      return await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
        .ExecuteWithTransactionAsync(async () =>
        {
          // Every absence of the staff intersecting the new range is cut back, whatever its cause.
          // Example: the new absence covers days 10–15 and an existing one covers 8–20. The
          // existing absence is edited to 8–9, a copy covering 16–20 is created, and then 10–15 is
          // created.
          var intersectingAbsences = await this.GetAbsencesBetweenDatesAsync(
            absenceToCreate.FirstDayOfAbsence,
            absenceToCreate.LastDayOfAbsence,
            absenceToCreate.StaffId,
            cancellationToken);

          foreach (var intersectingAbsence in intersectingAbsences)
          {
            await this.RemoveAbsenceAsync(
              intersectingAbsence,
              absenceToCreate.FirstDayOfAbsence,
              absenceToCreate.LastDayOfAbsence,
              cancellationToken);
          }

          // Runs after all trimming, so the duplicate-cause check in CreateAbsenceAsync no longer
          // finds the absences that intersected before. A failure here happens inside the
          // transaction, which also covers the trimming steps.
          return await this.CreateAbsenceAsync(
            absenceToCreate,
            cancellationToken);
        }, nameof(this.CreateAbsenceAndRemoveExistentAbsencesAsync));
    }

    /// <inheritdoc />
    public async Task<StaffAbsenceDto> CreateAbsenceWithDefaultValuesAsync(
      StaffAbsenceDto absenceOfStaff,
      CancellationToken cancellationToken = default)
    {
      await this.CheckIsTimeAccountOpenedInTimeRangeOfAbsenceAsync(absenceOfStaff, cancellationToken);

      // Builds a fresh DTO from only the cause id and staff id. Any other values on the input are
      // dropped. The cause's defaults are filled in, and then only the two dates are copied over.
      var absence = new StaffAbsenceDto(absenceOfStaff.AbsenceCauseId, absenceOfStaff.StaffId);
      var absenceCause =
        await this.absenceCauseCore.GetAbsenceCauseAsync(absenceOfStaff.AbsenceCauseId, cancellationToken);

      FillAbsenceWithDefaultValuesFromAbsenceCause(absence, absenceCause);
      absence.FirstDayOfAbsence = absenceOfStaff.FirstDayOfAbsence;
      absence.LastDayOfAbsence = absenceOfStaff.LastDayOfAbsence;

      return await this.CreateAbsenceAsync(absence, cancellationToken);
    }

    /// <inheritdoc />
    public async Task<StaffAbsenceDto> DeleteAbsenceAsync(long id, CancellationToken cancellationToken = default)
    {
      // Loads the stored absence, so the time-account check uses its persisted dates and staff
      // rather than caller data.
      var staffAbsence = await this.GetAbsenceAsync(id, cancellationToken);

      await this.CheckIsTimeAccountOpenedInTimeRangeOfAbsenceAsync(staffAbsence, cancellationToken);

      var deletedStaffAbsence = await this.staffAbsenceDataAccessor.DeleteAbsenceAsync(id, cancellationToken);

      this.InformSubscribers(ChangedEventType.Deleted, deletedStaffAbsence);

      return deletedStaffAbsence;
    }

    /// <inheritdoc />
    public async Task<StaffAbsenceDto> EditAbsenceAsync(
      StaffAbsenceDto absenceWithEditedValues,
      CancellationToken cancellationToken = default)
    {
      // Edit checks the time account twice: once for the new values and once for the stored
      // version. An absence therefore can neither be moved into a closed range nor moved out of
      // one.
      await this.CheckForAlreadyExistingAbsencesAsync(absenceWithEditedValues, cancellationToken);

      await this.CheckIsTimeAccountOpenedInTimeRangeOfAbsenceAsync(absenceWithEditedValues, cancellationToken);

      var staffAbsenceToEdit = await this.staffAbsenceDataAccessor.GetAbsenceAsync(
        absenceWithEditedValues.Id,
        cancellationToken);

      await this.CheckIsTimeAccountOpenedInTimeRangeOfAbsenceAsync(staffAbsenceToEdit, cancellationToken);

      var absence = await this.staffAbsenceDataAccessor.EditAbsenceAsync(
        absenceWithEditedValues,
        cancellationToken);

      // This overload publishes a single event pairing the edited absence with its state before
      // the edit.
      this.InformSubscribers(absence, staffAbsenceToEdit);

      return absence;
    }

    /// <inheritdoc />
    public async Task<StaffAbsenceDto> EditAbsenceAndRemoveExistentAbsencesAsync(
      StaffAbsenceDto absenceWithEditedValues,
      CancellationToken cancellationToken = default)
    {
      // As in CreateAbsenceAndRemoveExistentAbsencesAsync, the check runs outside the transaction
      // and is repeated by EditAbsenceAsync inside it.
      await this.CheckIsTimeAccountOpenedInTimeRangeOfAbsenceAsync(absenceWithEditedValues, cancellationToken);

      return await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
        .ExecuteWithTransactionAsync(async () =>
        {
          var intersectingAbsences = await this.GetAbsencesBetweenDatesAsync(
            absenceWithEditedValues.FirstDayOfAbsence,
            absenceWithEditedValues.LastDayOfAbsence,
            absenceWithEditedValues.StaffId,
            cancellationToken);

          foreach (var intersectingAbsence in intersectingAbsences)
          {
            // The absence being edited also intersects its own new range. It is skipped so it is
            // not trimmed or deleted before being written with its new values.
            if (intersectingAbsence.Id != absenceWithEditedValues.Id)
            {
              await this.RemoveAbsenceAsync(
                intersectingAbsence,
                absenceWithEditedValues.FirstDayOfAbsence,
                absenceWithEditedValues.LastDayOfAbsence,
                cancellationToken);
            }
          }

          return await this.EditAbsenceAsync(
            absenceWithEditedValues,
            cancellationToken);
        }, nameof(this.EditAbsenceAndRemoveExistentAbsencesAsync));
    }

    /// <inheritdoc />
    public async Task RemoveAbsenceAsync(
      long existentAbsenceId,
      Date firstDayOfRemoval,
      Date lastDayOfRemoval,
      CancellationToken cancellationToken = default)
    {
      // Loading, the time-account check and the trimming share one transaction. A failing check or
      // write inside the transaction aborts the operation before any removal step completes.
      await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
        .ExecuteWithTransactionAsync(async () =>
        {
          var staffAbsence = await this.GetAbsenceAsync(existentAbsenceId, cancellationToken);

          await this.CheckIsTimeAccountOpenedInTimeRangeOfAbsenceAsync(staffAbsence, cancellationToken);

          await this.RemoveAbsenceAsync(
            staffAbsence,
            firstDayOfRemoval,
            lastDayOfRemoval,
            cancellationToken);
        }, nameof(this.RemoveAbsenceAsync));
    }


    private async Task RemoveAbsenceAsync(
      StaffAbsenceDto existentAbsence,
      Date firstDayOfRemoval,
      Date lastDayOfRemoval,
      CancellationToken cancellationToken = default)
    {
      // A reversed removal range counts as empty and leaves the absence untouched.
      if (firstDayOfRemoval > lastDayOfRemoval)
      {
        return;
      }

      var intervalToRemove = new DateFrame(firstDayOfRemoval, lastDayOfRemoval);
      var existentAbsenceDateFrame = new DateFrame(
        existentAbsence.FirstDayOfAbsence,
        existentAbsence.LastDayOfAbsence);

      // An absence outside the removal range is left as it is. This is what makes the loops in the
      // create/edit-with-removal methods safe to run over every result.
      if (!intervalToRemove.OverlapsWith(existentAbsenceDateFrame))
      {
        return;
      }

      // When the removal range covers the whole absence, it is deleted through DeleteAbsenceAsync.
      // That path reloads it, rechecks the time account and notifies subscribers.
      if (intervalToRemove.HasInside(existentAbsenceDateFrame))
      {
        await this.DeleteAbsenceAsync(existentAbsence.Id, cancellationToken);

        return;
      }

      // The removal range starts on or before the absence but does not cover it, so it ends inside
      // it and the tail is kept. Example: absence 5–20 and removal 1–10 give 11–20. The caller's
      // DTO is changed in place before the edit.
      if (intervalToRemove.FirstDate <= existentAbsenceDateFrame.FirstDate)
      {
        existentAbsence.FirstDayOfAbsence = intervalToRemove.LastDate.AddDays(1);

        await this.EditAbsenceAsync(existentAbsence, cancellationToken);

        return;
      }

      // The removal range ends on or after the absence, so the head is kept. Example: absence 5–20
      // and removal 12–25 give 5–11.
      if (intervalToRemove.LastDate >= existentAbsenceDateFrame.LastDate)
      {
        existentAbsence.LastDayOfAbsence = intervalToRemove.FirstDate.AddDays(-1);

        await this.EditAbsenceAsync(existentAbsence, cancellationToken);

        return;
      }

      // The only remaining case is a removal range strictly inside the absence, which is then
      // split. Example: absence 5–20 and removal 10–12. The absence is edited to 5–9, and a copy
      // with id 0 covering 13–20 is created as a new record. The copy keeps the cause and other
      // values.
      var lastExistentDay = existentAbsence.LastDayOfAbsence;
      existentAbsence.LastDayOfAbsence = intervalToRemove.FirstDate.AddDays(-1);
      await this.EditAbsenceAsync(existentAbsence, cancellationToken);
      var newAbsence = existentAbsence.Copy();
      newAbsence.Id = 0;
      newAbsence.FirstDayOfAbsence = intervalToRemove.LastDate.AddDays(1);
      newAbsence.LastDayOfAbsence = lastExistentDay;
      await this.CreateAbsenceAsync(newAbsence, cancellationToken);
    }


    /// <summary>
    /// Only the new absence's interval is checked here. The existing absence is checked when
    /// EditAbsenceAsync or DeleteAbsenceAsync writes it.
    /// </summary>
    public async Task ReplaceAbsenceWithNewAbsenceAsync(long existentAbsenceId, StaffAbsenceDto newAbsence,
      CancellationToken cancellationToken = default)
    {
      await this.CheckIsTimeAccountOpenedInTimeRangeOfAbsenceAsync(newAbsence, cancellationToken);

      await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted)
        .ExecuteWithTransactionAsync(async () =>
        {
          var existentAbsence = await this.GetAbsenceAsync(existentAbsenceId, cancellationToken);

          var intervalToRemove = new DateFrame(
            newAbsence.FirstDayOfAbsence,
            newAbsence.LastDayOfAbsence);

          var existentAbsenceDateFrame = new DateFrame(
            existentAbsence.FirstDayOfAbsence,
            existentAbsence.LastDayOfAbsence);

          // When the two ranges do not overlap, the method returns without creating newAbsence.
          if (!intervalToRemove.OverlapsWith(existentAbsenceDateFrame))
          {
            return; //nothing to replace
          }

          // The old absence is deleted before the new one is created. This keeps
          // CreateAbsenceAsync's duplicate-cause check from seeing the old record.
          if (intervalToRemove.HasInside(existentAbsenceDateFrame))
          {
            await this.DeleteAbsenceAsync(existentAbsenceId, cancellationToken);
            await CreateAbsenceAsync(newAbsence, cancellationToken);
          }
          else if (intervalToRemove.LastDate < existentAbsenceDateFrame.LastDate
                   && intervalToRemove.FirstDate > existentAbsenceDateFrame.FirstDate)
          {
            // Splits the existing absence around the new one. Example: existing 1–30 and new 10–12
            // give 1–9, then 13–30 as a new record with id 0, then the new absence 10–12.
            var lastExistentDay = existentAbsence.LastDayOfAbsence;
            existentAbsence.LastDayOfAbsence = intervalToRemove.FirstDate.AddDays(-1);
            await this.EditAbsenceAsync(existentAbsence, cancellationToken);
            var newExistentAbsence = existentAbsence.Copy();
            newExistentAbsence.Id = 0;
            newExistentAbsence.FirstDayOfAbsence = intervalToRemove.LastDate.AddDays(1);
            newExistentAbsence.LastDayOfAbsence = lastExistentDay;
            await CreateAbsenceAsync(newExistentAbsence, cancellationToken);
            await CreateAbsenceAsync(newAbsence, cancellationToken);
          }
          else if (intervalToRemove.FirstDate <= existentAbsenceDateFrame.FirstDate)
          {
            existentAbsence.FirstDayOfAbsence = intervalToRemove.LastDate.AddDays(1);
            await this.EditAbsenceAsync(existentAbsence, cancellationToken);
            await CreateAbsenceAsync(newAbsence, cancellationToken);
          }
          else
          {
            existentAbsence.LastDayOfAbsence = intervalToRemove.FirstDate.AddDays(-1);
            await this.EditAbsenceAsync(existentAbsence, cancellationToken);
            await CreateAbsenceAsync(newAbsence, cancellationToken);
          }
        }, "ReplaceAbsenceWithNewAbsenceAsync");
    }


    /// <summary>
    /// gets all staff absences in the given interval.
    /// </summary>
    protected Task<IEnumerable<StaffAbsenceDto>> GetAbsencesInIntervalAsync(
      IDateFrame interval,
      long? staffId = default,
      CancellationToken cancellationToken = default)
    {
      // Single point where single-staff and all-staff interval reads reach the accessor. A null
      // staffId is passed through as is.
      return this.staffAbsenceDataAccessor.GetAbsencesInIntervalAsync(interval, staffId, cancellationToken);
    }

    /// <summary>
    /// Loads all absences in the month's maximal date range once. It then keeps, for each staff in
    /// the returned staff list, only the absences overlapping that staff's month definition.
    /// Absences of staff not in that list are never added.
    /// </summary>
    private async Task<IList<StaffAbsenceDto>> GetAbsencesInMonthForAllStaffViaConfiguredMonthDefinitionAsync(
      CalculationMonthDto calculationMonth,
      CancellationToken cancellationToken = default)
    {
      var allRelevantAbsences = (await this.GetAbsencesInIntervalAsync(
        calculationMonth.GetMaximalDateRange(),
        default,
        cancellationToken)).ToList();

      IList<StaffAbsenceDto> absences = new List<StaffAbsenceDto>();

      var allStaff = await this.staffCore.GetStaffAsync(
        true,
        cancellationToken);

      foreach (var singleStaff in allStaff)
      {
        // Each staff's month definition is fetched separately, so the number of awaited calls
        // grows with the number of staff.
        var dateFrameOfSingleStaff = (await this.contractAnalysisCore.GetMonthDefinitionAsync(
          calculationMonth,
          singleStaff.Id,
          cancellationToken)).ToDateFrame();

        var absencesOfStaff = allRelevantAbsences.Where(x => x.StaffId == singleStaff.Id);

        foreach (var absenceOfStaff in absencesOfStaff)
        {
          if (dateFrameOfSingleStaff.OverlapsWith(absenceOfStaff.DateFrame))
          {
            absences.Add(absenceOfStaff);
          }
        }

        // Drops the handled staff's absences, so later Where scans run over a shrinking list.
        allRelevantAbsences.RemoveAll(x => x.StaffId == singleStaff.Id);
      }

      return absences;
    }

    private async Task CheckForAlreadyExistingAbsencesAsync(
      StaffAbsenceDto staffAbsence,
      CancellationToken cancellationToken = default)
    {
      // Only an absence with the same cause and a different id in the range counts as a conflict.
      // Overlaps with absences of other causes are allowed here. The id test stops an edited
      // absence from conflicting with its own stored version.
      if ((await this.GetAbsencesBetweenDatesAsync(
        staffAbsence.FirstDayOfAbsence,
        staffAbsence.LastDayOfAbsence,
        staffAbsence.StaffId,
        cancellationToken)).Any(a => a.AbsenceCauseId == staffAbsence.AbsenceCauseId && !(a.Id == staffAbsence.Id)))
      {
        // A one-day absence is reported with its date. Longer ranges are reported as a TimeRange
        // ordered with Min and Max, so reversed dates still give an ascending range.
        if (staffAbsence.FirstDayOfAbsence == staffAbsence.LastDayOfAbsence)
        {
          throw new AbsenceForTimeRangeIsAlreadyExistingException(
            staffAbsence.FirstDayOfAbsence);
        }

        var firstDay = staffAbsence.FirstDayOfAbsence.Min(staffAbsence.LastDayOfAbsence);
        var lastDay = staffAbsence.FirstDayOfAbsence.Max(staffAbsence.LastDayOfAbsence);

        throw new AbsenceForTimeRangeIsAlreadyExistingException(
        new TimeRange(
          firstDay.DateTime,
          lastDay.DateTime));
      }
    }

    private static void FillAbsenceWithDefaultValuesFromAbsenceCause(
      StaffAbsenceDto absence,
      AbsenceCauseDto absenceCause)
    {
      // Copies four values from the cause's DefaultValuesForAbsence onto the absence. Nothing else
      // on the absence is touched.
      absence.CalculationTypeForAbsenceDuration = absenceCause.DefaultValuesForAbsence
        .DefaultForCalculationForAbsenceDurationType;
      absence.FixedDurationValue = absenceCause.DefaultValuesForAbsence.DefaultFixedDurationValue;
      absence.DayEvaluation = absenceCause.DefaultValuesForAbsence.DefaultDayEvaluation;
      absence.IsOnlyValidAtWorkingDays = absenceCause.DefaultValuesForAbsence.IsDefaultOnlyValidAtWorkingDays;
    }

    private async Task CheckIsTimeAccountOpenedInTimeRangeOfAbsenceAsync(
      StaffAbsenceDto staffAbsence,
      CancellationToken cancellationToken = default)
    {
      var isTimeAccountOpenedInTimeRangeOfAbsence
        = await this.timeAccountCore.IsTimeAccountOpenedInIntervalAsync(
          staffAbsence.StaffId,
          staffAbsence.Interval,
          cancellationToken);

      if (!isTimeAccountOpenedInTimeRangeOfAbsence)
      {
        // When the DTO carries a staff with a nonzero staff number, its names are used directly.
        // Otherwise the staff is loaded by id, or the exception is thrown without names.
        if (staffAbsence.Staff != null && staffAbsence.Staff.StaffNumber != 0)
        {
          await this.ThrowDataCannotBeEditedInClosedTimeAccountTimeRangeExceptionAsync(staffAbsence.Staff,
            cancellationToken);
        }
        else
        {
          await this.ThrowDataCannotBeEditedInClosedTimeAccountTimeRangeExceptionAsync(staffAbsence.StaffId,
            cancellationToken);
        }
      }
    }

    private async Task ThrowDataCannotBeEditedInClosedTimeAccountTimeRangeExceptionAsync(
      long staffId,
      CancellationToken cancellationToken = default)
    {
      var closingDate = await this.GetClosingDateOfStaffAsync(staffId, cancellationToken);

      // Without a staff core, the exception carries only the closing date.
      if (this.staffCore != null)
      {
        var staff = await this.staffCore.GetStaffAsync(staffId, cancellationToken);

        throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException(
          closingDate,
          staff.Forename,
          staff.Surname,
          staff.StaffNumber);
      }

      // Reached only when staffCore is null. The branch above always throws.
      throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException(closingDate);
    }


    private async Task ThrowDataCannotBeEditedInClosedTimeAccountTimeRangeExceptionAsync(StaffDto staff,
      CancellationToken cancellationToken = default)
    {
      CheckUtils.EnsureNotNull(staff);

      var closingDate = await this.GetClosingDateOfStaffAsync(staff.Id, cancellationToken);

      throw new DataCannotBeEditedInClosedTimeAccountTimeRangeException(
        closingDate,
        staff.Forename,
        staff.Surname,
        staff.StaffNumber);
    }


    /// <summary>
    /// Looks up the closing date for the exception message. A staff without a closing date causes
    /// an InvalidOperationException instead of the closed-range exception.
    /// </summary>
    private async Task<Date> GetClosingDateOfStaffAsync(
      long staffId,
      CancellationToken cancellationToken = default)
    {
      var timeAccountSettingsOfStaff =
        await this.timeAccountCore.GetTimeAccountSettingsOfStaffAsync(staffId, cancellationToken);

      var closingDate = timeAccountSettingsOfStaff.ClosingDate;
      if (!closingDate.HasValue)
      {
        throw new InvalidOperationException(
          $"staff with id {staffId} does not have a set closing date");
      }

      return closingDate.Value;
    }

    /// <inheritdoc />
    public void SubscribeMany(IObserver<IList<StaffAbsenceChangedEvent>>[] observers)
    {
      // The IDisposable returned by each Subscribe call is discarded, so these observers cannot be
      // unsubscribed through this call.
      foreach (var observer in observers)
      {
        this.Subscribe(observer);
      }
    }

    /// <inheritdoc />
    public IDisposable Subscribe(IObserver<IList<StaffAbsenceChangedEvent>> observer)
    {
      // A second subscription of the same observer is ignored, but a new Unsubscriber is still
      // returned for it.
      if (!this.observers.Contains(observer))
      {
        this.observers.Add(observer);
      }

      return new Unsubscriber<IList<StaffAbsenceChangedEvent>>(this.observers, observer);
    }

    private void InformSubscribers(ChangedEventType changedEvent, StaffAbsenceDto staffAbsence)
    {
      CheckUtils.EnsureNotNull(staffAbsence);

      // One single-event list is built and shared by all observers.
      var publishedEvents =
        new StaffAbsenceChangedEvent(changedEvent, staffAbsence).ToEnumerable()
          .ToList();

      foreach (var observer in this.observers)
      {
        // Each observer's OnNext is started through DefaultTaskScheduler.StartNew instead of being
        // called inline. The write method returns without waiting for notification to finish.
        DefaultTaskScheduler.StartNew(() => observer.OnNext(publishedEvents),
          "observer pattern for staff absences");
      }
    }

    private void InformSubscribers(StaffAbsenceDto staffAbsence, StaffAbsenceDto oldStaffAbsence)
    {
      CheckUtils.EnsureNotNull(staffAbsence, oldStaffAbsence);

      foreach (var observer in this.observers)
      {
        DefaultTaskScheduler.StartNew(() =>
          {
            // Builds a new one-element array for each observer, holding the edited absence
            // together with its previous state.
            observer.OnNext(new[]
            {
              new StaffAbsenceChangedEvent(staffAbsence, oldStaffAbsence)
            });
          },
          "observer pattern for edited staff absences");
      }
    }
  }
}
