/*
 * Stands in for staff grouping when no real grouping data is present. It holds no fields and
 * ignores every argument. The collection queries all return empty results. GetStaffId returns -1.
 * The name lookup and the two existence checks throw
 * StaffGroupingDistributionModuleIsNotActivatedException. Callers can go through the list methods
 * without special handling. They must catch that exception around the three throwing methods,
 * because those do not fall back to an empty or false answer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;
using Date = Itenso.TimePeriod.Date;

namespace IXSALIA.TMWeb.TMWebCore
{
  public class BaseStaffGroupCore : IStaffGroupCoreBase
  {
    public Task<IList<MinimumStaffGroupDto>> GetAllAssignedStaffGroupsOfStaffWithMinimumDetailsAsync(
      long staffId, Date date, CancellationToken cancellationToken = default)
    {
      // The cast is needed because Task.FromResult would otherwise infer Task<List<T>>, and
      // Task<T> is not covariant. The task is already completed, so awaiting it returns at once.
      return Task.FromResult((IList<MinimumStaffGroupDto>)new List<MinimumStaffGroupDto>());
    }

    public IList<StaffAssignmentDto> GetAllStaffAssignmentsOfStaffGroupForWorkingDays(long staffGroupId,
      IDateFrame workingDays)
    {
      return new List<StaffAssignmentDto>();
    }

    public Task<IList<StaffDto>> GetAssignedStaffOfStaffGroupAsync(
      long staffGroupId, Date date, bool? staffActivity = true, CancellationToken cancellationToken = default)
    {
      return Task.FromResult((IList<StaffDto>)new List<StaffDto>());
    }

    public Task<IEnumerable<StaffDto>> GetAssignedStaffOfStaffGroupsAsync(
      IEnumerable<long> staffGroupIds, Date date, bool? staffActivity = true,
      CancellationToken cancellationToken = default)
    {
      // Enumerable.Empty already has the declared element type, so no cast is needed here.
      return Task.FromResult(Enumerable.Empty<StaffDto>());
    }

    public Task<IList<long>> GetIdsOfAssignedStaffOfStaffGroupAsync(long staffGroupId, Date date,
      bool? staffActivity = true, CancellationToken cancellationToken = default)
    {
      return Task.FromResult((IList<long>)new List<long>());
    }

    public Task<IEnumerable<long>> GetIdsOfAssignedStaffOfStaffGroupsAsync(
      IEnumerable<long> staffGroupIds, Date date, bool? staffActivity = true,
      CancellationToken cancellationToken = default)
    {
      return Task.FromResult(Enumerable.Empty<long>());
    }

    public long GetStaffId(long staffGroupAssignmentId)
    {
      // -1 is returned for every assignment id, so callers must treat it as "no staff member"
      // rather than as a real id.
      return -1L;
    }

    public string GetNameOfStaffGroup(long staffGroupId)
    {
      // This throws rather than returning an empty name, so a caller cannot mistake the result for
      // a group without a name.
      throw new StaffGroupingDistributionModuleIsNotActivatedException();
    }

    public IEnumerable<MinimumStaffGroupDto> GetMinimumStaffGroups()
    {
      return Enumerable.Empty<MinimumStaffGroupDto>();
    }

    /// <summary>
    /// This throws rather than returning false, unlike GetMinimumStaffGroups, which quietly returns
    /// nothing.
    /// </summary>
    public bool AreAnyStaffGroupsExisting()
    {
      throw new StaffGroupingDistributionModuleIsNotActivatedException();
    }

    public bool AreAnyStaffGroupTypesExisting()
    {
      // It behaves the same as AreAnyStaffGroupsExisting: there is no false answer, only the
      // exception.
      throw new StaffGroupingDistributionModuleIsNotActivatedException();
    }
  }
}
