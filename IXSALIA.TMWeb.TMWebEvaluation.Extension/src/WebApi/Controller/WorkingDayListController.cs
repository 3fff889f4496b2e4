/*
 * Generates working-day lists through nine POST actions. They form a grid of three staff scopes
 * (all staff, one staff member, the staff of one staff group) by three time scopes (chosen single
 * dates, a month, a year). Single dates become an IDateFrame through ToDateFrame, and a year
 * becomes one through IDateFrameUtils.GetYearAsDateFrame. A month becomes a CalculationMonthDto,
 * so month requests use the core overloads that take a month instead of a date frame. Every result
 * from the injected core is wrapped in SuperiorWorkingDayListBindingModel. All nine actions check
 * the same feature and carry CheckRestrictions, and only the six staff-specific ones mark their
 * body with AccessResource.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebApi.Attributes;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Selection;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.Controller;

[RoutePrefix("api/working-day-list")]
public class WorkingDayListController(IWorkingDayListCore workingDayListCore) : TMWebBaseController
{
    
    [HttpPost]
    [Route("generate-for-all-staff-and-working-days")]
    [VerifyFeature(FeatureTypeWebApi.GenerateWorkingDayListForAllStaff)]
    [CheckRestrictions]
    public async Task<SuperiorWorkingDayListBindingModel> GenerateForAllStaffAndWorkingDaysAsync([FromBody] SingleDatesTimeFrameSelection selectionSettings, CancellationToken cancellationToken = default)
    {
        // Runs before ToDateFrame is called on the selection, which would be null if the request
        // had no body.
        CheckUtilsForAspNet.EnsureNotNull(selectionSettings);
        
        // Turning the single dates into a date frame lets this action share the date-frame
        // overload of GenerateForAllStaffAsync with the year action.
        IDateFrame dateFrame = selectionSettings.ToDateFrame();
        
        return new SuperiorWorkingDayListBindingModel(await workingDayListCore.GenerateForAllStaffAsync(dateFrame, cancellationToken));
    }
    
    [HttpPost]
    [Route("generate-for-all-staff-and-month")]
    [VerifyFeature(FeatureTypeWebApi.GenerateWorkingDayListForAllStaff)]
    [CheckRestrictions]
    public async Task<SuperiorWorkingDayListBindingModel> GenerateForAllStaffAndMonthAsync([FromBody] MonthSelectionBindingModel selectionSettings, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(selectionSettings);
        
        // The month is kept as a CalculationMonthDto rather than turned into dates, so the core's
        // month overload receives the month itself.
        CalculationMonthDto relevantMonth = selectionSettings.ToCalculationMonthDto();
        
        return new SuperiorWorkingDayListBindingModel(await workingDayListCore.GenerateForAllStaffAsync(relevantMonth, cancellationToken));
    }
    
    
    [HttpPost]
    [Route("generate-for-all-staff-and-year")]
    [VerifyFeature(FeatureTypeWebApi.GenerateWorkingDayListForAllStaff)]
    [CheckRestrictions]
    public async Task<SuperiorWorkingDayListBindingModel> GenerateForAllStaffAndYearAsync([FromBody] YearSelection selectionSettings, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(selectionSettings);
        
        // Only the Year property is used. The resulting frame then takes the same date-frame path
        // as a single-dates selection.
        IDateFrame yearAsDateFrame = IDateFrameUtils.GetYearAsDateFrame(selectionSettings.Year);
        
        return new SuperiorWorkingDayListBindingModel(await workingDayListCore.GenerateForAllStaffAsync(yearAsDateFrame, cancellationToken));
    }
    
    [HttpPost]
    [Route("generate-for-single-staff-and-working-days")]
    [VerifyFeature(FeatureTypeWebApi.GenerateWorkingDayListForAllStaff)]
    [CheckRestrictions]
    public async Task<SuperiorWorkingDayListBindingModel> GenerateForSingleStaffAndWorkingDaysAsync([FromBody][AccessResource] StaffAndTimeFrameSelectionBindingModel<SingleStaffSelectionBindingModel, SingleDatesTimeFrameSelection> selectionSettings, CancellationToken cancellationToken = default)
    {
        // Guards the whole body only. TimeFrameSelection and StaffSelection are dereferenced below
        // without their own checks.
        CheckUtilsForAspNet.EnsureNotNull(selectionSettings);

        IDateFrame dateFrame = selectionSettings.TimeFrameSelection.ToDateFrame();

        // Only StaffId is taken from the staff selection. It goes to the core together with the
        // frame built from the time half.
        return new SuperiorWorkingDayListBindingModel(await workingDayListCore.GenerateForSingleStaffAsync(selectionSettings.StaffSelection.StaffId, dateFrame, cancellationToken));
    }
    
    [HttpPost]
    [Route("generate-for-single-staff-and-month")]
    [VerifyFeature(FeatureTypeWebApi.GenerateWorkingDayListForAllStaff)]
    [CheckRestrictions]
    public async Task<SuperiorWorkingDayListBindingModel> GenerateForSingleStaffAndMonthAsync([FromBody][AccessResource] StaffAndTimeFrameSelectionBindingModel<SingleStaffSelectionBindingModel, MonthSelectionBindingModel> selectionSettings, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(selectionSettings);
        
        // This is the month variant of the single-staff path, which calls the CalculationMonthDto
        // overload of GenerateForSingleStaffAsync.
        CalculationMonthDto relevantMonth = selectionSettings.TimeFrameSelection.ToCalculationMonthDto();

        return new SuperiorWorkingDayListBindingModel(await workingDayListCore.GenerateForSingleStaffAsync(selectionSettings.StaffSelection.StaffId, relevantMonth, cancellationToken));
    }
    
    [HttpPost]
    [Route("generate-for-single-staff-and-year")]
    [VerifyFeature(FeatureTypeWebApi.GenerateWorkingDayListForAllStaff)]
    [CheckRestrictions]
    public async Task<SuperiorWorkingDayListBindingModel> GenerateForSingleStaffAndYearAsync([FromBody][AccessResource] StaffAndTimeFrameSelectionBindingModel<SingleStaffSelectionBindingModel, YearSelection> selectionSettings, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(selectionSettings);
        
        // The year comes from the time half of the combined model, then follows the single-staff
        // date-frame overload.
        IDateFrame yearAsDateFrame = IDateFrameUtils.GetYearAsDateFrame(selectionSettings.TimeFrameSelection.Year);
        
        return new SuperiorWorkingDayListBindingModel(await workingDayListCore.GenerateForSingleStaffAsync(selectionSettings.StaffSelection.StaffId, yearAsDateFrame, cancellationToken));
    }
    
    [HttpPost]
    [Route("generate-for-staff-of-staff-group-and-working-days")]
    [VerifyFeature(FeatureTypeWebApi.GenerateWorkingDayListForAllStaff)]
    [CheckRestrictions]
    public async Task<SuperiorWorkingDayListBindingModel> GenerateForStaffOfStaffGroupAndWorkingDaysAsync([FromBody][AccessResource] StaffAndTimeFrameSelectionBindingModel<StaffOfStaffGroupSelectionBindingModel, SingleDatesTimeFrameSelection> selectionSettings, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(selectionSettings);
        
        // The group actions mirror the single-staff ones, but their staff half is a
        // StaffOfStaffGroupSelectionBindingModel.
        IDateFrame dateFrame = selectionSettings.TimeFrameSelection.ToDateFrame();
        
        // StaffGroupId is the only value taken from the group selection. The core works out the
        // group's staff members from it.
        return new SuperiorWorkingDayListBindingModel(await workingDayListCore.GenerateForStaffOfStaffGroupAsync(selectionSettings.StaffSelection.StaffGroupId, dateFrame, cancellationToken));
    }
    
    [HttpPost]
    [Route("generate-for-staff-of-staff-group-and-month")]
    [VerifyFeature(FeatureTypeWebApi.GenerateWorkingDayListForAllStaff)]
    [CheckRestrictions]
    public async Task<SuperiorWorkingDayListBindingModel> GenerateForStaffOfStaffGroupAndMonthAsync([FromBody][AccessResource] StaffAndTimeFrameSelectionBindingModel<StaffOfStaffGroupSelectionBindingModel, MonthSelectionBindingModel> selectionSettings, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(selectionSettings);
        
        // The month is converted the same way as in the other month actions, then passed with the
        // group id to the month overload.
        CalculationMonthDto relevantMonth = selectionSettings.TimeFrameSelection.ToCalculationMonthDto();

        return new SuperiorWorkingDayListBindingModel(await workingDayListCore.GenerateForStaffOfStaffGroupAsync(selectionSettings.StaffSelection.StaffGroupId, relevantMonth, cancellationToken));
    }
    
    [HttpPost]
    [Route("generate-for-staff-of-staff-group-and-year")]
    [VerifyFeature(FeatureTypeWebApi.GenerateWorkingDayListForAllStaff)]
    [CheckRestrictions]
    public async Task<SuperiorWorkingDayListBindingModel> GenerateForStaffOfStaffGroupAndYearAsync([FromBody][AccessResource] StaffAndTimeFrameSelectionBindingModel<StaffOfStaffGroupSelectionBindingModel, YearSelection> selectionSettings, CancellationToken cancellationToken = default)
    {
        CheckUtilsForAspNet.EnsureNotNull(selectionSettings);
        
        // Like the other year actions, only Year from the time half is read before the date-frame
        // overload for the group is called.
        IDateFrame yearAsDateFrame = IDateFrameUtils.GetYearAsDateFrame(selectionSettings.TimeFrameSelection.Year);
        
        return new SuperiorWorkingDayListBindingModel(await workingDayListCore.GenerateForStaffOfStaffGroupAsync(selectionSettings.StaffSelection.StaffGroupId, yearAsDateFrame, cancellationToken));
    }
}
