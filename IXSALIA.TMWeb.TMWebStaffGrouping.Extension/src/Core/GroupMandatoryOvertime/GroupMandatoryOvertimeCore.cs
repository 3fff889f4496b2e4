/*
 * Manages mandatory overtime records for staff groups. Reads go straight to the data accessor.
 * Create, edit and delete first ask timeAccountManagementCore to check the time account of each
 * staff member assigned to the group on each affected working day, then write through the accessor
 * and send a change event to subscribed observers. The same staff lookup through staffGroupCore
 * feeds both that pre-write check and the editability and removability query. Observers live in
 * one list that Subscribe adds to and that is handed to each returned Unsubscriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Itenso.TimePeriod;

using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core.GroupMandatoryOvertime
{
  public class GroupMandatoryOvertimeCore
    : IGroupMandatoryOvertimeCore,
      IObservable<IEnumerable<GroupMandatoryOvertimeChangedEvent>>
  {
    private readonly IGroupMandatoryOvertimeDataAccessor groupMandatoryOvertimeDataAccessor;
    private readonly IStaffGroupCore staffGroupCore;
    private readonly ITimeAccountManagementCore timeAccountManagementCore;

    /// <summary>
    /// Shared with every Unsubscriber that Subscribe returns; InformObservers walks this list on
    /// each change.
    /// </summary>
    private readonly IList<IObserver<IEnumerable<GroupMandatoryOvertimeChangedEvent>>>
      observers = new List<IObserver<IEnumerable<GroupMandatoryOvertimeChangedEvent>>>();
    public GroupMandatoryOvertimeCore(IGroupMandatoryOvertimeDataAccessor groupMandatoryOvertimeDataAccessor, IStaffGroupCore staffGroupCore, ITimeAccountManagementCore timeAccountManagementCore)
    {
      this.groupMandatoryOvertimeDataAccessor = groupMandatoryOvertimeDataAccessor;
      this.staffGroupCore = staffGroupCore;
      this.timeAccountManagementCore = timeAccountManagementCore;
    }

    #region IGroupMandatoryOvertimeCoreBase Implementation
    /// <summary>
    /// The write happens only after the time account check completes, so if a check throws, nothing
    /// is created and no observer is told.
    /// </summary>
    public async Task<GroupMandatoryOvertimeDto> CreateMandatoryOvertimeAsync(CreateGroupMandatoryOvertimeDto createDto, CancellationToken cancellationToken = default) 
    {
      CheckUtils.EnsureNotNull(createDto);
      await CheckTimeAccountAsync(createDto, cancellationToken);

      var createdMandatoryOvertime = groupMandatoryOvertimeDataAccessor.CreateMandatoryOvertime(createDto);
      InformObservers(ChangedEventType.Added, createdMandatoryOvertime);

      return createdMandatoryOvertime;
    }
    public GroupMandatoryOvertimeDto GetMandatoryOvertime(long mandatoryOvertimeId)
    {
      return groupMandatoryOvertimeDataAccessor.GetMandatoryOvertime(mandatoryOvertimeId);
    }

    /// <summary>
    /// The lookup overloads differ only in their filter; each passes its arguments unchanged to the
    /// matching accessor method.
    /// </summary>
    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(Eq3Year year)
    {
      return groupMandatoryOvertimeDataAccessor.GetMandatoryOvertimes(year);
    }

    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(Eq3Year year, YearMonth yearMonth) 
    {
      return groupMandatoryOvertimeDataAccessor.GetMandatoryOvertimes(year, yearMonth);
    }

    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(Date date)
    {
      return groupMandatoryOvertimeDataAccessor.GetMandatoryOvertimes(date);
    }

    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(long staffGroupId, Eq3Year year)
    {
      return groupMandatoryOvertimeDataAccessor.GetMandatoryOvertimes(staffGroupId, year);
    }

    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(long staffGroupId, Eq3Year year, YearMonth yearMonth) 
    {
      return groupMandatoryOvertimeDataAccessor.GetMandatoryOvertimes(staffGroupId, year, yearMonth);
    }

    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(long staffGroupId, Date date)
    {
      return groupMandatoryOvertimeDataAccessor.GetMandatoryOvertimes(staffGroupId, date);
    }
    public long GetStaffGroupIdOfMandatoryOvertime(long mandatoryOvertimeId)
    {
      return groupMandatoryOvertimeDataAccessor.GetStaffGroupIdOfMandatoryOvertime(mandatoryOvertimeId);
    }

    public async Task<GroupMandatoryOvertimeDto> EditMandatoryOvertimeAsync(EditGroupMandatoryOvertimeDto editDto, CancellationToken cancellationToken = default) 
    {
      CheckUtils.EnsureNotNull(editDto);
      // The check uses the stored record's staff group and working days, looked up by Id, not the
      // values carried by editDto.
      await CheckTimeAccountAsync(editDto.Id, cancellationToken);

      // The old state must be read before the write so the change event can carry both versions.
      var oldDto = GetMandatoryOvertime(editDto.Id);
      var editedDto = groupMandatoryOvertimeDataAccessor.EditMandatoryOvertime(editDto);
      InformObservers(editedDto, oldDto);

      return editedDto;
    }

    public async Task<GroupMandatoryOvertimeDto> DeleteMandatoryOvertimeAsync(long groupMandatoryOvertimeId, CancellationToken cancellationToken = default) 
    {
      // The check reads the stored record by Id to find its group and days, so it runs before the
      // delete.
      await CheckTimeAccountAsync(groupMandatoryOvertimeId, cancellationToken);

      var deletedDto = groupMandatoryOvertimeDataAccessor.DeleteMandatoryOvertime(groupMandatoryOvertimeId);
      InformObservers(ChangedEventType.Deleted, deletedDto);

      return deletedDto;
    }

    /// <summary>
    /// Editability and removability share one implementation, so both always give the same answer
    /// for a given record.
    /// </summary>
    public Task<ObjectManipulabilityDto> GetMandatoryOvertimeEditabilityWithReasonsAsync(long mandatoryOvertimeId, CancellationToken cancellationToken = default) 
    {
      return GetMandatoryOvertimeManipulabilityWithReasonsAsync(mandatoryOvertimeId, cancellationToken);
    }

    public Task<ObjectManipulabilityDto> GetMandatoryOvertimeRemovabilityWithReasonsAsync(long mandatoryOvertimeId, CancellationToken cancellationToken = default) 
    {
      return GetMandatoryOvertimeManipulabilityWithReasonsAsync(mandatoryOvertimeId, cancellationToken);
    }

    /// <summary>
    /// Collects the staff assigned to the record's group on any of its working days and lets
    /// timeAccountManagementCore judge them over those days. The per-day sets are flattened and
    /// deduplicated: day 1 with staff {5, 7} and day 2 with {7} give [5, 7].
    /// </summary>
    private Task<ObjectManipulabilityDto> GetMandatoryOvertimeManipulabilityWithReasonsAsync(long mandatoryOvertimeId, CancellationToken cancellationToken = default) 
    {
      var mandatoryOvertimeDto = GetMandatoryOvertime(mandatoryOvertimeId);

      var assignedStaffOfStaffGroup
        = staffGroupCore.GetAssignedStaffOfStaffGroupInDateRange(mandatoryOvertimeDto.StaffGroup.StaffGroupId,
                                                                 mandatoryOvertimeDto.WorkingDays);
      var staffIds = assignedStaffOfStaffGroup.SelectMany(kvp => kvp.Value)
                                              .Distinct()
                                              .ToList();

      return timeAccountManagementCore.GetObjectManipulabilityRelatedToTimeAccountOfStaffAsync(
        mandatoryOvertimeDto.WorkingDays, staffIds, cancellationToken);
    }
    #endregion

    #region IObservable Implementation
    /// <summary>
    /// The Unsubscriber that each Subscribe call returns is not kept here.
    /// </summary>
    public void SubscribeMany(IObserver<IEnumerable<GroupMandatoryOvertimeChangedEvent>>[] observers)
    {
      foreach (IObserver<IEnumerable<GroupMandatoryOvertimeChangedEvent>> observer in observers)
      {
        Subscribe(observer);
      }
    }

    /// <summary>
    /// Subscribing the same observer twice keeps a single entry, yet an Unsubscriber is still
    /// returned for the repeated call.
    /// </summary>
    public IDisposable Subscribe(IObserver<IEnumerable<GroupMandatoryOvertimeChangedEvent>> observer)
    {
      if (!observers.Contains(observer))
      {
        observers.Add(observer);
      }

      return new Unsubscriber<IEnumerable<GroupMandatoryOvertimeChangedEvent>>(observers, observer);
    }

    /// <summary>
    /// Wraps one added or deleted record in a single-element event sequence; the DTO must be
    /// non-null.
    /// </summary>
    private void InformObservers(ChangedEventType changedEventType, GroupMandatoryOvertimeDto dto)
    {
      CheckUtils.EnsureNotNull(dto);

      var changedEvent = new GroupMandatoryOvertimeChangedEvent(changedEventType, dto);
      InformObservers(changedEvent.ToEnumerable());
    }

    /// <summary>
    /// Edit events hold the new and the old DTO, and both must be non-null.
    /// </summary>
    private void InformObservers(GroupMandatoryOvertimeDto dto, GroupMandatoryOvertimeDto oldDto)
    {
      CheckUtils.EnsureNotNull(dto, oldDto);

      var changedEvent = new GroupMandatoryOvertimeChangedEvent(dto, oldDto);
      InformObservers(changedEvent.ToEnumerable());
    }

    /// <summary>
    /// Every subscriber gets the same event sequence. Each OnNext call is handed to
    /// DefaultTaskScheduler.StartNew with a label rather than invoked here, so when it runs depends
    /// on that scheduler.
    /// </summary>
    private void InformObservers(IEnumerable<GroupMandatoryOvertimeChangedEvent> changedEvents)
    {
        foreach (IObserver<IEnumerable<GroupMandatoryOvertimeChangedEvent>> observer in observers)
        {
            DefaultTaskScheduler.StartNew(() => observer.OnNext(changedEvents), "observer pattern for mandatory overtime for a staff group");
        }
    }

    #endregion

    #region private methods

    /// <summary>
    /// The dictionary maps each working day to the staff assigned on it. Checks are awaited one at
    /// a time, so an exception from any check stops the loop and reaches the caller before any
    /// write.
    /// </summary>
    private async Task CheckTimeAccountAsync(CreateGroupMandatoryOvertimeDto createDto, CancellationToken cancellationToken = default)
    {
      var assignedStaffOfStaffGroup
        = staffGroupCore.GetAssignedStaffOfStaffGroupInDateRange(createDto.StaffGroupId,
                                                                 createDto.WorkingDays);
      // Each assigned staff member is checked on every working day on which they are assigned to
      // the group.
      var staffIds = assignedStaffOfStaffGroup.SelectMany(kvp => kvp.Value)
                                              .Distinct()
                                              .ToList();
      foreach (var kvp in assignedStaffOfStaffGroup)
      {
        foreach (var staffId in kvp.Value)
        {
          await timeAccountManagementCore.CheckIsTimeAccountOpenedInValidityTimePeriodOfWorkingDayAsync(staffId, kvp.Key, cancellationToken);
        }
      }
    }

    /// <summary>
    /// Turns a stored record into a CreateGroupMandatoryOvertimeDto that carries only its group and
    /// working days, so edit and delete can reuse the creation check.
    /// </summary>
    private async Task CheckTimeAccountAsync(long groupMandatoryOvertimeId, CancellationToken cancellationToken = default) 
    {
      var mandatoryOvertimeDto = GetMandatoryOvertime(groupMandatoryOvertimeId);
      var createGroupMandatoryOvertimeDto =
        new CreateGroupMandatoryOvertimeDto
        {
          StaffGroupId = mandatoryOvertimeDto.StaffGroup.StaffGroupId,
          WorkingDays = mandatoryOvertimeDto.WorkingDays
        };
      await CheckTimeAccountAsync(createGroupMandatoryOvertimeDto, cancellationToken);
    }
    #endregion
  }
}
