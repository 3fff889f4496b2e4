/*
 * Prepares a staff member for deactivation as far as staff grouping is concerned.
 * PrepareStaffDeactivationAsync first finds the staff's current working day. It then removes the
 * staff from all group assignments, group types and type hierarchies from that day on. Finally it
 * clears the staff as leader or substitute of any staff group. Each of these two steps reports
 * failure as an error type in the returned result instead of throwing, so the caller can see
 * partial success.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebModel.Staff.Activity;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
  public class SetStaffActivityPreparationCoreForStafGroupingDistributionModule : ISetStaffActivityPreparationCore
  {
    private readonly IStaffGroupCore staffGroupCore;
    private readonly IContractAnalysisCore contractAnalysisCore;
    private static readonly ILogger logger = LoggingFactory.CreateLogger<SetStaffActivityPreparationCoreForStafGroupingDistributionModule>();

    public SetStaffActivityPreparationCoreForStafGroupingDistributionModule(
      IStaffGroupCore staffGroupCore,
      IContractAnalysisCore contractAnalysisCore)
    {
      this.staffGroupCore = staffGroupCore;
      this.contractAnalysisCore = contractAnalysisCore;
    }

    public async Task<PreparationForSettingStaffActivityResultDto> PrepareStaffDeactivationAsync(
      long staffId,
      CancellationToken cancellationToken = default (CancellationToken))
    {
      IList<PrepareSettingStaffActivityErrorType> errorTypes = new List<PrepareSettingStaffActivityErrorType>();
      // This lookup sits outside the try blocks, so a failure here propagates to the caller
      // instead of becoming an error type.
      Date date = (await this.contractAnalysisCore.GetWorkingDayDefinitionOfTimestampAsync(staffId, DateTime.Now, cancellationToken)).Date;
      // Separate try blocks let the leadership step run even when the group removal fails.
      try
      {
        await this.AssignNoStaffGroupAsync(staffId, date, cancellationToken);
      }
      catch (Exception ex)
      {
        SetStaffActivityPreparationCoreForStafGroupingDistributionModule.logger.Error(string.Format("cannot not assign no staff group to staff (staff id: {0})", staffId), ex);
        errorTypes.Add(PrepareSettingStaffActivityErrorType.CannotCreateNoStaffGroupAssignment);
      }
      try
      {
        this.UnassignStaffAsStaffGroupLeaderOrSubstitute(staffId);
      }
      catch (Exception ex)
      {
        SetStaffActivityPreparationCoreForStafGroupingDistributionModule.logger.Error(string.Format("cannot unassign staff as staff group leader or substitute (staff id: {0})", staffId), ex);
        errorTypes.Add(PrepareSettingStaffActivityErrorType.CannotUnassignAsStaffGroupLeaderOrSubstitute);
      }
      // An empty ErrorTypes list means both steps succeeded.
      return new PreparationForSettingStaffActivityResultDto()
      {
        ErrorTypes = errorTypes
      };
    }

    private async Task AssignNoStaffGroupAsync(
      long staffId,
      Date currentWorkingDay,
      CancellationToken cancellationToken = default (CancellationToken))
    {
      // Assignments from the working day on are deleted first; the loops then remove the staff
      // from every type without hierarchy and every type hierarchy with the same date, one awaited
      // call at a time.
      await this.staffGroupCore.DeleteStaffGroupAssignmentsFromAssignmentDateOnAsync(staffId, currentWorkingDay, cancellationToken);
      foreach (StaffGroupTypeDto staffGroupTypesWithoutHierarchy in this.staffGroupCore.GetStaffGroupTypesWithoutHierarchy())
        await this.staffGroupCore.RemoveStaffFromStaffGroupTypeAsync(staffId, staffGroupTypesWithoutHierarchy.Id, currentWorkingDay, cancellationToken);
      foreach (StaffGroupTypeHierarchyDto staffGroupTypeHierachy in this.staffGroupCore.GetAllStaffGroupTypeHierachies())
        await this.staffGroupCore.RemoveStaffFromStaffGroupTypeHierarchyAsync(staffId, staffGroupTypeHierachy.Id, currentWorkingDay, cancellationToken);
    }

    private void UnassignStaffAsStaffGroupLeaderOrSubstitute(long staffId)
    {
      // The matching groups are copied to a list before any UpdateStaffGroup call runs against
      // them.
      foreach (StaffGroupDto staffGroup in this.staffGroupCore.GetStaffGroups().Where<StaffGroupDto>((Func<StaffGroupDto, bool>) (staffGroup => staffGroup.LeadershipId == staffId || staffGroup.SubstituteId == staffId)).ToList<StaffGroupDto>())
      {
        // A staff who is both leader and substitute of one group has both ids set to 0, and the
        // group is saved once.
        if (staffGroup.LeadershipId == staffId)
          staffGroup.LeadershipId = 0L;
        if (staffGroup.SubstituteId == staffId)
          staffGroup.SubstituteId = 0L;
        this.staffGroupCore.UpdateStaffGroup(staffGroup);
      }
    }
  }
}
