/*
 * Builds a preview of a Lodas payroll export for one calendar month over three kinds of staff
 * selection: all staff, one staff member, or the staff of one staff group. Each endpoint
 * null-checks its body and passes the month and a selection DTO to GeneratePreviewAsync. That
 * method runs the export composition once and then derives three lists from the one result: the
 * wage types it uses, the distinct export definitions referenced by its staff, and a per-staff
 * evaluation. The wage type and export definition cores only load full records by id for those
 * lists.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Composition.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Preview;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lodas;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Export.Preview {

    /// <summary>
    /// Every endpoint needs an authenticated caller and also passes the
    /// Lodas_Export_Preview_Generate feature check.
    /// </summary>
    [Authorize]
    [RoutePrefix("api/payroll-systems/lodas/export/preview")]
    public class LodasPayrollSystemExportPreviewController : TMWebBaseController {

        #region Fields

        /// <summary>
        /// Produces the composed export that every preview is built from.
        /// </summary>
        private readonly ILodasExportCompositionCore lodasExportCompositionCore;
        /// <summary>
        /// Loads the full record of each wage type in the composed export, one call per wage type.
        /// </summary>
        private readonly ILodasWageTypeCore lodasWageTypeCore;
        /// <summary>
        /// Loads the full record of each export definition referenced by the exported staff, one
        /// call per distinct id.
        /// </summary>
        private readonly ILodasExportDefinitionCore lodasExportDefinitionCore;

        #endregion

        #region Constructors

        public LodasPayrollSystemExportPreviewController(ILodasExportCompositionCore lodasExportCompositionCore,
            ILodasWageTypeCore lodasWageTypeCore, ILodasExportDefinitionCore lodasExportDefinitionCore) {
            this.lodasExportCompositionCore = lodasExportCompositionCore;
            this.lodasWageTypeCore = lodasWageTypeCore;
            this.lodasExportDefinitionCore = lodasExportDefinitionCore;
        }

        #endregion

        #region Endpoints

        /// <summary>
        /// The selection carries only its type, so neither StaffId nor StaffGroupId is set.
        /// </summary>
        [HttpPost]
        [Route("generate-for-all-staff")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Lodas_Export_Preview_Generate)]
        public async Task<LodasExportPreviewBindingModel> GeneratePreviewForAllStaffAsync(
            [FromBody, AccessResource]
            PerformExportForAllStaffBindingModel parameters, CancellationToken cancellationToken = default) {
            // Runs before CalendarMonth is read, so a missing body is rejected rather than
            // dereferenced.
            CheckUtilsForAspNet.EnsureNotNull(parameters);
            return await GeneratePreviewAsync(parameters.CalendarMonth, new ExportStartParametersStaffSelectionDto {
                SelectionType = ExportStaffSelectionType.AllStaff
            }, cancellationToken);
        }

        [HttpPost]
        [Route("generate-for-single-staff")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Lodas_Export_Preview_Generate)]
        public async Task<LodasExportPreviewBindingModel> GeneratePreviewForSingleStaffAsync(
            [FromBody, AccessResource]
            PerformExportForSingleStaffBindingModel parameters, CancellationToken cancellationToken = default) {
            CheckUtilsForAspNet.EnsureNotNull(parameters);
            // Only StaffId is set on the selection; StaffGroupId stays unset.
            return await GeneratePreviewAsync(parameters.CalendarMonth, new ExportStartParametersStaffSelectionDto {
                SelectionType = ExportStaffSelectionType.SingleStaff,
                StaffId = parameters.StaffId
            }, cancellationToken);
        }

        [HttpPost]
        [Route("generate-for-staff-of-staff-group")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Lodas_Export_Preview_Generate)]
        public async Task<LodasExportPreviewBindingModel> GeneratePreviewForStaffOfStaffGroup(
                [FromBody, AccessResource]
            PerformExportForStaffOfStaffGroupBindingModel parameters, CancellationToken cancellationToken = default) {
            CheckUtilsForAspNet.EnsureNotNull(parameters);
            // Only StaffGroupId is set on the selection; StaffId stays unset.
            return await GeneratePreviewAsync(parameters.CalendarMonth, new ExportStartParametersStaffSelectionDto {
                SelectionType = ExportStaffSelectionType.StaffOfStaffGroup,
                StaffGroupId = parameters.StaffGroupId
            }, cancellationToken);
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// All three preview lists come from the same composition result, so they describe the same
        /// export. The returned CalendarMonth is the binding model that was passed in, not a value
        /// read back from the export.
        /// </summary>
        private async Task<LodasExportPreviewBindingModel> GeneratePreviewAsync(CalendarMonthBindingModel calculationMonth,
            ExportStartParametersStaffSelectionDto staffSelection, CancellationToken cancellationToken = default) {
            CheckUtils.EnsureNotNull(calculationMonth, staffSelection);

            // The payroll system type is always DatevLodas here, whatever the caller sends.
            LodasExportDto lodasExport = await lodasExportCompositionCore.PerformExportCompositionAsync(
                new ExportStartParametersDto {
                    PayrollSystemType = PayrollSystemType.DatevLodas,
                    CalculationMonth = calculationMonth.ToCalculationMonthDto(),
                    Staff = staffSelection
                }, cancellationToken);

            // The three list builders run one after another, each calling a core once per item.
            IEnumerable<DetailedLodasWageTypeBindingModel> wageTypes = GetWageTypesAsBindingModels(lodasExport);
            IEnumerable<GetLodasExportDefinitionBindingModel> exportDefinitions = GetExportDefinitionsAsBindingModels(lodasExport);
            IEnumerable<StaffEvaluationOfExportPreviewBindingModel> evaluatedStaff = GenerateStaffEvaluationOfExportBindingModels(lodasExport);

            // The export's validity is converted to the web API enum type through the shared
            // mapping.
            return new LodasExportPreviewBindingModel {
                Validity = PayrollSystemExportDistributionModuleEnumMapping.ConvertExportValidityType(lodasExport.Validity),
                CalendarMonth = calculationMonth,
                WageTypes = wageTypes,
                ExportDefinitions = exportDefinitions,
                EvaluatedStaff = evaluatedStaff
            };
        }

        /// <summary>
        /// Only the Id of each exported wage type is used; the full record comes from
        /// lodasWageTypeCore. There is no de-duplication, so a wage type listed twice in the export
        /// is loaded and returned twice.
        /// </summary>
        private IEnumerable<DetailedLodasWageTypeBindingModel> GetWageTypesAsBindingModels(LodasExportDto lodasExport) {
            CheckUtils.EnsureNotNull(lodasExport);

            IList<DetailedLodasWageTypeBindingModel> wageTypes = new List<DetailedLodasWageTypeBindingModel>();
            foreach (var lodasWageType in lodasExport.WageTypes) {
                var lodasWageTypeBindingModel = new DetailedLodasWageTypeBindingModel(lodasWageTypeCore.GetLodasWageType(lodasWageType.Id));
                wageTypes.Add(lodasWageTypeBindingModel);
            }

            return wageTypes;
        }

        private IEnumerable<GetLodasExportDefinitionBindingModel> GetExportDefinitionsAsBindingModels(LodasExportDto lodasExport) {
            CheckUtils.EnsureNotNull(lodasExport);

            // Ids are gathered from every staff member and de-duplicated, so each definition is
            // loaded only once. For example, staff with ids {1,2} and {2,3} give 1, 2 and 3, which
            // means three lookups instead of four. The ids come from lodasExport.Staff, not from
            // EvaluatedStaff.
            var exportDefinitionIds = lodasExport.Staff.SelectMany(staff => staff.ExportDefinitionIds).Distinct().ToList();
            IList<GetLodasExportDefinitionBindingModel> exportDefinitions = new List<GetLodasExportDefinitionBindingModel>();
            foreach (var exportDefinitionId in exportDefinitionIds) {
                var exportDefinitionBindingModel = new GetLodasExportDefinitionBindingModel(lodasExportDefinitionCore.GetExportDefinition(exportDefinitionId));
                exportDefinitions.Add(exportDefinitionBindingModel);
            }

            return exportDefinitions;
        }

        /// <summary>
        /// Produces one entry per evaluated staff member, in the export's order. A staff member
        /// gets calculated capturing values only when their validity is valid.
        /// </summary>
        private IEnumerable<StaffEvaluationOfExportPreviewBindingModel> GenerateStaffEvaluationOfExportBindingModels(
            LodasExportDto lodasExport) {
            CheckUtils.EnsureNotNull(lodasExport);

            // Read once before the loop, but only used for staff whose validity is valid.
            var mcd = lodasExport.CalculationResult.MonthlyCapturingDefinition;

            IList<StaffEvaluationOfExportPreviewBindingModel> evaluatedStaffOfExportBms = new List<StaffEvaluationOfExportPreviewBindingModel>();
            foreach (var evaluatedStaff in lodasExport.EvaluatedStaff) {
                var validity = new ValidityOfStaffOfExportPreviewBindingModel(evaluatedStaff.Validity);
                
                CalculatedMonthlyCapturingDefinitionOfStaffBindingModel monthlyCapturingDefinition;
                if (evaluatedStaff.Validity.IsValid) {
                    // Single throws unless exactly one calculated entry matches the staff id, so
                    // every valid evaluated staff member must have exactly one entry in the
                    // calculation result.
                    var calculatedMonthlyCapturingDefinitionOfStaffDto =
                        mcd.Staff.Single(x => x.StaffId == evaluatedStaff.Id);
                    // Both evaluations are copied into lists of key/value binding models.
                    // Time-span values and day values stay in separate lists, and the keys are
                    // kept as longs.
                    monthlyCapturingDefinition = new CalculatedMonthlyCapturingDefinitionOfStaffBindingModel {
                        TimeSpanWageTypeEvaluation = calculatedMonthlyCapturingDefinitionOfStaffDto.TimeSpanWageTypeEvaluation
                            .Select(kvp => new GetKeyValuePairBindingModel<long, TimeSpan> {
                                Key = kvp.Key,
                                Value = kvp.Value
                            }).ToList(),
                        DayWageTypeEvaluation = calculatedMonthlyCapturingDefinitionOfStaffDto.DayWageTypeEvaluation
                            .Select(kvp => new GetKeyValuePairBindingModel<long, double> {
                                Key = kvp.Key,
                                Value = kvp.Value
                            }).ToList()
                    };
                } else {
                    // Invalid staff get no capturing values, so clients must accept a null
                    // MonthlyCapturingDefinition.
                    monthlyCapturingDefinition = null;
                }

                StaffEvaluationOfExportPreviewBindingModel evaluatedStaffOfExportBm = new StaffEvaluationOfExportPreviewBindingModel {
                    Id = evaluatedStaff.Id,
                    Forename = evaluatedStaff.Forename,
                    Surname = evaluatedStaff.Surname,
                    OriginalStaffNumber = evaluatedStaff.OriginalStaffNumber,
                    StaffNumberForExport = evaluatedStaff.StaffNumberForExport,
                    MonthDefinition = new MonthDefinitionBindingModel(evaluatedStaff.MonthDefinition),
                    ExportDefinitions = evaluatedStaff.ExportDefinitionIds,
                    Validity = validity,
                    MonthlyCapturingDefinition = monthlyCapturingDefinition
                };
                evaluatedStaffOfExportBms.Add(evaluatedStaffOfExportBm);
            }

            return evaluatedStaffOfExportBms;
        }

        #endregion

    }

}
