/*
 * Builds previews of a Lexware payroll export for one calendar month over HTTP POST, for three
 * staff selections: all staff, one staff member, or the staff of one staff group. Each route
 * checks its request body and turns the selection into a staff selection object, then passes it to
 * one shared method. That method runs the export composition once and builds the response from the
 * result in three independent steps: wage types, export definitions and the evaluated staff. The
 * only shared state is the three core services injected through the constructor, which are used
 * only for lookups.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Composition.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Preview;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lexware;
using IXSALIA.TMWeb.TMWebApi;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;


namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Export.Preview
{
    /// <summary>
    /// Every route needs an authenticated caller, and each route also checks the same feature flag
    /// through VerifyFeature before it runs.
    /// </summary>
    [Authorize]
    [RoutePrefix("api/payroll-systems/lexware/export/preview")]
    public class LexwarePayrollSystemExportPreviewController : TMWebBaseController
    {

        #region Constructor

        /// <summary>
        /// The injected cores are stored in the read-only fields at the end of the class and are
        /// used only by the preview helpers.
        /// </summary>
        public LexwarePayrollSystemExportPreviewController(ILexwareExportCompositionCore lexwareExportCompositionCore,
                                                           ILexwareWageTypeCore lexwareWageTypeCore,
                                                           ILexwareExportDefinitionCore lexwareExportDefinitionCore)
        {
            this.lexwareExportCompositionCore = lexwareExportCompositionCore;
            this.lexwareWageTypeCore = lexwareWageTypeCore;
            this.lexwareExportDefinitionCore = lexwareExportDefinitionCore;
        }

        #endregion

        #region Routes

        /// <summary>
        /// Sets only the selection type, so no staff id or staff group id goes to the composition.
        /// </summary>
        [HttpPost]
        [Route("generate-for-all-staff")]
        [VerifyFeature(FeatureTypeWebApi.PayrollSystemExportWageTypeCapturingGenerateNewStaff)]
        public async Task<LexwareExportPreviewBindingModel> GeneratePreviewForAllStaffAsync([FromBody][AccessResource] PerformExportForAllStaffBindingModel parameters,
                                                                                            CancellationToken cancellationToken = default)
        {
            // Rejects a missing body before parameters.CalendarMonth is read in the next
            // statement.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            return await GeneratePreviewAsync(parameters.CalendarMonth, new ExportStartParametersStaffSelectionDto() { SelectionType = ExportStaffSelectionType.AllStaff }, cancellationToken);
        }

        [HttpPost]
        [Route("generate-for-single-staff")]
        [VerifyFeature(FeatureTypeWebApi.PayrollSystemExportWageTypeCapturingGenerateNewStaff)]
        public async Task<LexwareExportPreviewBindingModel> GeneratePreviewForSingleStaffAsync([FromBody][AccessResource] PerformExportForSingleStaffBindingModel parameters,
                                                                                               CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // The StaffId from the body goes into the selection unchanged, so finding and checking
            // that staff member is left to the composition core.
            return await GeneratePreviewAsync(parameters.CalendarMonth, new ExportStartParametersStaffSelectionDto() { SelectionType = ExportStaffSelectionType.SingleStaff, StaffId = parameters.StaffId }, cancellationToken);
        }

        [HttpPost]
        [Route("generate-for-staff-of-staff-group")]
        [VerifyFeature(FeatureTypeWebApi.PayrollSystemExportWageTypeCapturingGenerateNewStaff)]
        public async Task<LexwareExportPreviewBindingModel> GeneratePreviewForStaffOfStaffGroupAsync([FromBody][AccessResource] PerformExportForStaffOfStaffGroupBindingModel parameters,
                                                                                                      CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // Works like the single-staff route, but the selection carries the group id, so the
            // staff set is resolved inside the composition.
            return await GeneratePreviewAsync(parameters.CalendarMonth, new ExportStartParametersStaffSelectionDto() { SelectionType = ExportStaffSelectionType.StaffOfStaffGroup, StaffGroupId = parameters.StaffGroupId }, cancellationToken);
        }

        /// <summary>
        /// This is the common path for all three routes: one composition call, then three
        /// projections of its result into binding models.
        /// </summary>
        private async Task<LexwareExportPreviewBindingModel> GeneratePreviewAsync(CalendarMonthBindingModel calendarMonth, ExportStartParametersStaffSelectionDto staffSelection, CancellationToken cancellationToken = default)
        {
            // Checks both arguments, though the public routes always build a new selection object,
            // so in practice only calendarMonth can be null here.
            CheckUtils.EnsureNotNull(calendarMonth, staffSelection);

            // Only this call gets the cancellation token; the lookups in the helpers below run
            // synchronously and cannot be cancelled.
            var lexwareExport = await lexwareExportCompositionCore.PerformExportCompositionAsync(new ExportStartParametersDto()
            {
                PayrollSystemType = PayrollSystemType.Lexware,
                CalculationMonth = calendarMonth.ToCalculationMonthDto(),
                Staff = staffSelection
            }, cancellationToken);

            // The three projections only read lexwareExport and do not depend on each other, so
            // their order does not matter.
            var wageTypes = GetWageTypesAsBindingModels(lexwareExport);
            var exportDefinitions = GetExportDefinitionsAsBindingModels(lexwareExport);
            var staff = GenerateStaffEvaluationOfExportBindingModels(lexwareExport);

            // CalendarMonth returns the caller's own binding model, while the export's validity is
            // mapped into the Web API enum.
            return new LexwareExportPreviewBindingModel()
            {
                Validity = PayrollSystemExportDistributionModuleEnumMapping.ConvertExportValidityType(lexwareExport.Validity),
                CalendarMonth = calendarMonth,
                WageTypes = wageTypes,
                ExportDefinitions = exportDefinitions,
                EvaluatedStaff = staff
            };
        }

        #endregion



        #region Core-Helper-Functions
        
        /// <summary>
        /// Fetches the full wage type once for each entry in lexwareExport.WageTypes, in export
        /// order, and keeps no de-duplication, unlike the export definition helper.
        /// </summary>
        private IEnumerable<DetailedLexwareWageTypeBindingModel> GetWageTypesAsBindingModels(LexwareExportDto lexwareExport)
        {
            CheckUtils.EnsureNotNull(lexwareExport);

            IList<DetailedLexwareWageTypeBindingModel> result = new List<DetailedLexwareWageTypeBindingModel>();

            foreach(var wageType in lexwareExport.WageTypes)
            {
                // Each id from the export is looked up again through the wage type core, so the
                // preview shows the stored wage type details rather than the export's own copy.
                var wageTypeBindingModel = new DetailedLexwareWageTypeBindingModel(lexwareWageTypeCore.GetLexwareWageType(wageType.Id));

                result.Add(wageTypeBindingModel);
            }

            return result;
        }

        private IEnumerable<GetLexwareExportDefinitionBindingModel> GetExportDefinitionsAsBindingModels(LexwareExportDto lexwareExport)
        {
            CheckUtils.EnsureNotNull(lexwareExport);

            // Collects the definition ids of all staff members and removes duplicates, so each
            // definition is fetched once; for example, staff with ids [1, 2] and [2, 3] give [1,
            // 2, 3], in order of first appearance.
            var exportDefinitionIds = lexwareExport.Staff.SelectMany(staff => staff.ExportDefinitionIds).Distinct().ToList();

            IList<GetLexwareExportDefinitionBindingModel> result = new List<GetLexwareExportDefinitionBindingModel>();

            foreach (var exportDefinitionId in exportDefinitionIds)
            {
                // One core lookup per distinct id, so the number of lookups grows with the number
                // of distinct definitions and not with the number of staff.
                var exportDefinitionBindingModel = new GetLexwareExportDefinitionBindingModel(lexwareExportDefinitionCore.GetExportDefinition(exportDefinitionId));

                result.Add(exportDefinitionBindingModel);
            }

            return result;
        }

        /// <summary>
        /// Builds one entry per evaluated staff member, and attaches the calculated monthly values
        /// only to staff whose validity is valid.
        /// </summary>
        private IEnumerable<StaffEvaluationOfExportPreviewBindingModel> GenerateStaffEvaluationOfExportBindingModels(LexwareExportDto lexwareExport)
        {
            CheckUtils.EnsureNotNull(lexwareExport);

            // Read once before the loop and used only in the valid branch, so the calculation
            // result is not touched for invalid staff.
            var monthlyCapturingDefinition = lexwareExport.CalculationResult.MonthlyCapturingDefinition;

            IList<StaffEvaluationOfExportPreviewBindingModel> bindingModels = new List<StaffEvaluationOfExportPreviewBindingModel>();

            foreach (var evaluatedStaff in lexwareExport.EvaluatedStaff)
            {
                var validityType = new ValidityOfStaffOfExportPreviewBindingModel(evaluatedStaff.Validity);

                CalculatedMonthlyCapturingDefinitionOfStaffBindingModel monthlyCapturingDefinitionBindingModel;

                // Invalid staff still appear in the preview with their validity details, but their
                // MonthlyCapturingDefinition is left null.
                if (evaluatedStaff.Validity.IsValid)
                {
                    // Single throws if the calculation result holds no entry or several entries
                    // for this staff id, so every valid staff member must appear exactly once
                    // there.
                    var monthlyCapturingDefinitionOfStaff = monthlyCapturingDefinition.Staff.Single(x => x.StaffId == evaluatedStaff.Id);

                    // Turns both dictionaries into lists of key/value binding models; the
                    // time-span dictionary keeps TimeSpan values and the day dictionary keeps
                    // double values, both keyed by long.
                    monthlyCapturingDefinitionBindingModel = new CalculatedMonthlyCapturingDefinitionOfStaffBindingModel()
                    {
                        TimeSpanWageTypeEvaluation = monthlyCapturingDefinitionOfStaff.TimeSpanWageTypeEvaluation.Select(kvp => new GetKeyValuePairBindingModel<long, System.TimeSpan>()
                        {
                            Key = kvp.Key,
                            Value = kvp.Value
                        }).ToList(),
                        DayWageTypeEvaluation = monthlyCapturingDefinitionOfStaff.DayWageTypeEvaluation.Select(kvp => new GetKeyValuePairBindingModel<long, double>()
                        {
                            Key = kvp.Key,
                            Value = kvp.Value
                        }).ToList()
                    };
                }
                else
                {
                    monthlyCapturingDefinitionBindingModel = null;
                }

                var bindingModel = new StaffEvaluationOfExportPreviewBindingModel()
                {
                    Id = evaluatedStaff.Id,
                    Forename = evaluatedStaff.Forename,
                    Surname = evaluatedStaff.Surname,
                    OriginalStaffNumber = evaluatedStaff.OriginalStaffNumber,
                    StaffNumberForExport = evaluatedStaff.StaffNumberForExport,
                    MonthDefinition = new MonthDefinitionBindingModel(evaluatedStaff.MonthDefinition),
                    ExportDefinitions = evaluatedStaff.ExportDefinitionIds,
                    Validity = validityType,
                    MonthlyCapturingDefinition = monthlyCapturingDefinitionBindingModel
                };

                bindingModels.Add(bindingModel);
            }

            return bindingModels;
        }

        #endregion





        #region Lexware-Specific-Dependencies

        /// <summary>
        /// Set only in the constructor and shared by all requests this controller instance handles.
        /// </summary>
        private readonly ILexwareExportCompositionCore lexwareExportCompositionCore;
        private readonly ILexwareWageTypeCore lexwareWageTypeCore;
        private readonly ILexwareExportDefinitionCore lexwareExportDefinitionCore;

        #endregion
    }
}
