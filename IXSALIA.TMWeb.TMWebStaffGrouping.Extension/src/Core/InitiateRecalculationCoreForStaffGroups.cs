/*
 * Reacts to three kinds of staff group change events by working out which staff are affected and
 * from when. It then asks ObserverForRecalculation to recompute their time balances and, for
 * absences and assignment changes, their leave information. Group absences expand to every staff
 * assigned to the group on its working days. Assignment changes use the staff named in each event
 * directly. Mandatory overtime changes expand each group over one combined date range. OnCompleted
 * and OnError are empty for all three event kinds.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebCore;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
  public class InitiateRecalculationCoreForStaffGroups : IObserver<IList<GroupAbsenceChangedEvent>>, IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>, IObserver<IEnumerable<GroupMandatoryOvertimeChangedEvent>>
  {
    void IObserver<IList<GroupAbsenceChangedEvent>>.OnCompleted()
    {
    }

    void IObserver<IList<GroupAbsenceChangedEvent>>.OnError(Exception error)
    {
    }

    void IObserver<IList<GroupAbsenceChangedEvent>>.OnNext(
      IList<GroupAbsenceChangedEvent> value)
    {
      using (IDependencyResolver resolver = DependencyResolving.GetResolver())
      {
        IStaffGroupCore service = resolver.Resolve<IStaffGroupCore>();
        // Both maps collect across all events in the batch, so a staff member in several absent
        // groups ends up with the earliest first absence day and a year span covering every
        // absence.
        Dictionary<long, Date> firstAbsenceDayByStaffId = new Dictionary<long, Date>();
        Dictionary<long, IYearFrame> yearFrameByStaffId = new Dictionary<long, IYearFrame>();
        foreach (GroupAbsenceChangedEvent absenceChangedEvent in value)
        {
          GroupAbsenceDto dto = absenceChangedEvent.Dto;
          // Distinct keeps one id per staff even when the service returns several assignments for
          // the same person in the frame.
          foreach (long key in service.GetAllStaffAssignmentsOfStaffGroupForWorkingDays(dto.StaffGroupId, dto.DateFrame).Select<StaffAssignmentDto, long>(x => x.StaffDto.Id).Distinct<long>())
          {
            // DateTime.MaxValue seeds a new entry so the Min below always takes the absence's
            // first day the first time a staff id is seen.
            if (!firstAbsenceDayByStaffId.ContainsKey(key))
              firstAbsenceDayByStaffId[key] = new Date(DateTime.MaxValue);
            firstAbsenceDayByStaffId[key] = ItensoDateUtils.Min(firstAbsenceDayByStaffId[key], dto.FirstDayOfAbsence);
            if (!yearFrameByStaffId.ContainsKey(key))
            {
              yearFrameByStaffId[key] = new YearFrame(dto.FirstDayOfAbsence.Year, dto.LastDayOfAbsence.Year);
            }
            else
            {
              // Widens the stored span: a span of years N to N+1 merged with an absence running
              // from N-1 to N becomes N-1 to N+1.
              IYearFrame yearFrame = yearFrameByStaffId[key];
              Eq3Year firstYear = Eq3YearUtils.ToYear(Math.Min(yearFrame.FirstYear.Value, dto.FirstDayOfAbsence.Year));
              Eq3Year lastYear = Eq3YearUtils.ToYear(Math.Max(yearFrame.LastYear.Value, dto.LastDayOfAbsence.Year));
              yearFrameByStaffId[key] = new YearFrame(firstYear, lastYear);
            }
          }
        }
        // Time balances restart from each staff's earliest absence day, and leave information is
        // recomputed over the collected years.
        ObserverForRecalculation.StartRecalculationOfTimeBalances(firstAbsenceDayByStaffId);
        ObserverForRecalculation.StartRecalculationOfLeaveInformation(yearFrameByStaffId);
      }
    }

    void IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>.OnError(
      Exception error)
    {
    }

    void IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>.OnCompleted()
    {
    }

    void IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>.OnNext(
      IList<StaffGroupStaffAssignmentChangedEvent> value)
    {
      using (DependencyResolving.GetResolver())
      {
        IDictionary<long, Date> dictionary = new Dictionary<long, Date>();
        // Events are grouped per staff and the earliest start of their assignment frames is kept,
        // so two changes for one staff trigger a single recalculation from the earlier date.
        foreach (IGrouping<long, StaffGroupStaffAssignmentChangedEvent> grouping in value.GroupBy<StaffGroupStaffAssignmentChangedEvent, long>(x => x.Dto.Staff.Id))
        {
          long key = grouping.Key;
          DateTime time = grouping.Min<StaffGroupStaffAssignmentChangedEvent, DateTime>(x => x.Dto.DateFrame.FirstDate.DateTime);
          dictionary[key] = ItensoDateUtils.ToItensoDate(time);
        }
        ObserverForRecalculation.StartRecalculationOfTimeBalances(dictionary);
        // Leave information is recalculated from the year of that same start date onward.
        ObserverForRecalculation.StartRecalculationOfLeaveInformationStartingInYear(dictionary.ToDictionary<KeyValuePair<long, Date>, long, Eq3Year>(kvp => kvp.Key, kvp => Eq3YearUtils.ToYear(kvp.Value.Year)));
      }
    }

    void IObserver<IEnumerable<GroupMandatoryOvertimeChangedEvent>>.OnCompleted()
    {
    }

    void IObserver<IEnumerable<GroupMandatoryOvertimeChangedEvent>>.OnError(
      Exception error)
    {
    }

    void IObserver<IEnumerable<GroupMandatoryOvertimeChangedEvent>>.OnNext(
      IEnumerable<GroupMandatoryOvertimeChangedEvent> changedEvents)
    {
      // Returns early on null or on no events, so the Min and Max below always have an element to
      // pick.
      if (changedEvents == null || changedEvents.Empty<GroupMandatoryOvertimeChangedEvent>())
        return;
      List<long> staffGroupIds = changedEvents.Select<GroupMandatoryOvertimeChangedEvent, long>(changedEvent => changedEvent.Dto.StaffGroup.StaffGroupId).Distinct<long>().ToList<long>();
      // One frame from the earliest first working day to the latest last working day covers every
      // event, including any gaps between them.
      Date firstDate = changedEvents.Min<GroupMandatoryOvertimeChangedEvent, Date>(changedEvent => changedEvent.Dto.WorkingDays.FirstDate);
      Date lastDate = changedEvents.Max<GroupMandatoryOvertimeChangedEvent, Date>(changedEvent => changedEvent.Dto.WorkingDays.LastDate);
      IDateFrame relevantWorkingDays = new DateFrame(firstDate, lastDate);
      using (IDependencyResolver resolver = DependencyResolving.GetResolver())
      {
        IStaffGroupCore service = resolver.Resolve<IStaffGroupCore>();
        List<long> affectedStaffIds = new List<long>();
        foreach (long staffGroupId in staffGroupIds)
        {
          // The service returns assigned staff ids per day; they are flattened and de-duplicated
          // per group here, and again across groups below.
          IEnumerable<long> assignedStaffIds = service.GetAssignedStaffOfStaffGroupInDateRange(staffGroupId, relevantWorkingDays).Values.SelectMany<IList<long>, long>(assignedStaffOfDate => assignedStaffOfDate).Distinct<long>();
          IListUtils.AddRange<long>(affectedStaffIds, assignedStaffIds);
        }
        // Every affected staff gets the same start date, the first day of the combined frame,
        // regardless of which group or event touched them.
        ObserverForRecalculation.StartRecalculationOfTimeBalances(affectedStaffIds.Distinct<long>().ToDictionary<long, long, Date>(staffId => staffId, staffId => relevantWorkingDays.FirstDate));
      }
    }
  }
}
