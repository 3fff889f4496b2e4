/*
 * Builds the mandatory overtime entries that calculation needs for a set of staff members over a
 * date frame. They come from the overtime defined for the staff groups each member belongs to on
 * each day. The code resolves per-day group membership for every staff member, loads group
 * overtime for all groups involved in one accessor call, and then matches those records to each
 * staff member and day.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Itenso.TimePeriod;

using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels;
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core.GroupMandatoryOvertime
{
  public class MandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule
    : IMandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule
  {
    private readonly IGroupMandatoryOvertimeDataAccessor groupMandatoryOvertimeDataAccessor;
    private readonly IStaffGroupCore staffGroupCore;

    public MandatoryOvertimeForCalculationCoreForStaffGroupingDistributionModule(IGroupMandatoryOvertimeDataAccessor groupMandatoryOvertimeDataAccessor, IStaffGroupCore staffGroupCore)
    {
      this.groupMandatoryOvertimeDataAccessor = groupMandatoryOvertimeDataAccessor;
      this.staffGroupCore = staffGroupCore;
    }

    public async Task<IEnumerable<CalculationMandatoryOvertimeDto>> GetCalculationMandatoryOvertimesAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = default)
    {
      CheckUtils.EnsureNotNull(staffIds, workingDays);

      IList<AssignedGroupsPerStaff> assignedGroupsPerStaff = new List<AssignedGroupsPerStaff>();
      // Membership is fetched per staff member and awaited in sequence. Each result maps dates to
      // the groups that staff member is implicitly assigned to.
      foreach (var staffId in staffIds)
      {
        AssignedGroupsPerStaff assignedGroups
          = await staffGroupCore.GetAllImplicitlyAssignedStaffGroupOfStaffPerDayAsync(staffId, workingDays, cancellationToken);
        assignedGroupsPerStaff.Add(assignedGroups);
      }

      // Group IDs from all staff and all days are deduplicated, so the accessor is queried once
      // for the union.
      var staffGroupsIds = assignedGroupsPerStaff.SelectMany(
                                                   assignedGroupsOfCurrentStaff => assignedGroupsOfCurrentStaff.Values)
                                                 .SelectMany(staffGroups => staffGroups)
                                                 .Select(staffGroup => staffGroup.Id)
                                                 .Distinct()
                                                 .ToList();
      IEnumerable<CalculationGroupMandatoryOvertimeDto> groupMandatoryOvertimes
        = await groupMandatoryOvertimeDataAccessor.GetCalculationMandatoryOvertimesAsync(staffGroupsIds, workingDays, cancellationToken);

      IList<CalculationMandatoryOvertimeDto> mandatoryOvertimes = new List<CalculationMandatoryOvertimeDto>();
      foreach (AssignedGroupsPerStaff assignedGroupsOfCurrentStaff in assignedGroupsPerStaff)
      {
        // A record yields an entry for this staff member and date only if its working days contain
        // the date and its group is among the groups assigned that day. Example: staff 3 is in
        // groups 10 and 11 on a date, and records for groups 10 and 12 cover that date; only the
        // group 10 record becomes an entry for staff 3. Membership in two groups that both have
        // overtime that day gives two entries.
        foreach (Date date in assignedGroupsOfCurrentStaff.Keys)
        {
          IEnumerable<StaffGroupDto> assignedStaffGroupsOnDate = assignedGroupsOfCurrentStaff[date];
          IEnumerable<CalculationMandatoryOvertimeDto> mandatoryOvertimesOfCurrentStaffOnWorkingDay
            = groupMandatoryOvertimes.Where(
                                       groupCalculationDto => groupCalculationDto.WorkingDays.Contains(date))
                                     .Where(groupCalculationDto => assignedStaffGroupsOnDate.Any(
                                                                staffGroup =>
                                                                  staffGroup.Id == groupCalculationDto.StaffGroupId))
                                     .Select(groupCalculationDto => groupCalculationDto.ToCalculationMandatoryOvertimeDto(assignedGroupsOfCurrentStaff.StaffId, date))
                                     .ToList();

          mandatoryOvertimes.AddRange(mandatoryOvertimesOfCurrentStaffOnWorkingDay);
        }
      }

      // With empty staffIds no membership is gathered, so the returned list is empty.
      return mandatoryOvertimes;
    }
}
}
