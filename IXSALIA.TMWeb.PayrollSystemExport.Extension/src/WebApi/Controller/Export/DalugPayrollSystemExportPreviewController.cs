/*
 * Serves preview data for a payroll export without producing the export itself, through three POST
 * endpoints that differ only in how staff are selected. Each endpoint checks its body and turns it
 * into a staff selection. It then calls GeneratePreviewAsync, which runs the export composition
 * once and builds the wage types, the export definitions and the per-staff evaluations from that
 * single result. A fourth endpoint returns generated sample data for all staff instead. That data
 * comes from a seeded random generator and from services resolved on each call, not from the
 * injected fields.
 */
#nullable enable

using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Composition.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.MonthlyCapturingDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Preview;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Dalug;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Export
{
    /// <summary>
    /// Authorization applies to every action at class level, and each action also requires the
    /// export-start feature, so a preview needs the same rights as starting a real export.
    /// </summary>
    [AuthorizeAttribute]
    [RoutePrefixAttribute("api/payroll-systems/dalug/export/preview")]
    public class DalugPayrollSystemExportPreviewController : TMWebBaseController
    {
        /// <summary>
        /// Holds the composition service that produces the export result the real preview path is
        /// built from.
        /// </summary>
        private readonly IDalugExportCompositionCore dalugExportCompositionCore;
        /// <summary>
        /// Holds the service used to expand each wage type id in the composition result into its
        /// detailed form.
        /// </summary>
        private readonly IDalugWageTypeCore dalugWageTypeCore;
        /// <summary>
        /// Holds the service used to load each export definition that is referenced by at least one
        /// evaluated staff member.
        /// </summary>
        private readonly IDalugExportDefinitionCore dalugExportDefinitionCore;

        /// <summary>
        /// Receives the three services from the container; only the non-dummy preview path reads
        /// these fields.
        /// </summary>
        public DalugPayrollSystemExportPreviewController(IDalugExportCompositionCore dalugExportCompositionCore, IDalugWageTypeCore dalugWageTypeCore, IDalugExportDefinitionCore dalugExportDefinitionCore)
        {
            this.dalugExportCompositionCore = dalugExportCompositionCore;
            this.dalugWageTypeCore = dalugWageTypeCore;
            this.dalugExportDefinitionCore = dalugExportDefinitionCore;
        }

        [HttpPostAttribute]
        [RouteAttribute("generate-for-all-staff")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Payroll_Export_Start)]
        public async Task<DalugExportPreviewBindingModel> GeneratePreviewForAllStaffAsync([FromBodyAttribute, AccessResourceAttribute] PerformExportForAllStaffBindingModel parameters, CancellationToken cancellationToken = default)
        {
            // Rejects a missing request body before CalendarMonth is read.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // Sends a selection with no staff or group id, since the all-staff selection type
            // needs neither.
            return await GeneratePreviewAsync(parameters.CalendarMonth, new ExportStartParametersStaffSelectionDto { SelectionType = ExportStaffSelectionType.AllStaff }, cancellationToken);
        }

        [HttpPostAttribute]
        [RouteAttribute("generate-for-single-staff")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Payroll_Export_Start)]
        public async Task<DalugExportPreviewBindingModel> GeneratePreviewForSingleStaffAsync([FromBodyAttribute, AccessResourceAttribute] PerformExportForSingleStaffBindingModel parameters, CancellationToken cancellationToken = default)
        {
            // Rejects a missing body before CalendarMonth and StaffId are read.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // Passes only StaffId with the single-staff type; StaffGroupId stays unset.
            return await GeneratePreviewAsync(parameters.CalendarMonth, new ExportStartParametersStaffSelectionDto { SelectionType = ExportStaffSelectionType.SingleStaff, StaffId = parameters.StaffId }, cancellationToken);
        }

        [HttpPostAttribute]
        [RouteAttribute("generate-for-staff-of-staff-group")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Payroll_Export_Start)]
        public async Task<DalugExportPreviewBindingModel> GeneratePreviewForStaffOfStaffGroupAsync([FromBodyAttribute, AccessResourceAttribute] PerformExportForStaffOfStaffGroupBindingModel parameters, CancellationToken cancellationToken = default)
        {
            // Rejects a missing body before CalendarMonth and StaffGroupId are read.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // Passes only StaffGroupId with the group selection type; StaffId stays unset.
            return await GeneratePreviewAsync(parameters.CalendarMonth, new ExportStartParametersStaffSelectionDto { SelectionType = ExportStaffSelectionType.StaffOfStaffGroup, StaffGroupId = parameters.StaffGroupId }, cancellationToken);
        }

        #region Preview

        /// <summary>
        /// Runs the composition once and derives all three lists of the response from that one
        /// result, so they stay consistent with each other. The requested month is echoed back
        /// unchanged as CalendarMonth.
        /// </summary>
        private async Task<DalugExportPreviewBindingModel> GeneratePreviewAsync(CalendarMonthBindingModel calculationMonth, ExportStartParametersStaffSelectionDto staffSelection, CancellationToken cancellationToken = default)
        {
            // Both arguments are required; the public endpoints always build a non-null selection,
            // so this mainly guards the month taken from the body.
            CheckUtils.EnsureNotNull(calculationMonth, staffSelection);

            // The payroll system type is fixed here, so the composition core always evaluates for
            // this controller's payroll system whatever the caller sends.
            DalugExportDto dalugExport = await dalugExportCompositionCore.PerformExportCompositionAsync(new ExportStartParametersDto
            {
                PayrollSystemType = TMWebModel.PayrollSystemExport.PayrollSystemType.DatevLohnUndGehalt,
                CalculationMonth = calculationMonth.ToCalculationMonthDto(),
                Staff = staffSelection,
            }, cancellationToken);

            // The three builders only read the composition result and may run in any order; each
            // checks the result for null again.
            IEnumerable<DetailedDalugWageTypeBindingModel> wageTypeBindingModels = GetWageTypesAsBindingModels(dalugExport);
            IEnumerable<GetDalugExportDefinitionBindingModel> exportDefinitionBindingModels = GetExportDefinitionsAsBindingModels(dalugExport);
            IEnumerable<StaffEvaluationOfExportPreviewBindingModel> staffEvaluationOfExportBindingModels = GenerateStaffEvaluationOfExportBindingModels(dalugExport);

            DalugExportPreviewBindingModel previewBindingModel = new DalugExportPreviewBindingModel
            {
                Validity = PayrollSystemExportDistributionModuleEnumMapping.ConvertExportValidityType(dalugExport.Validity),
                CalendarMonth = calculationMonth,
                WageTypes = wageTypeBindingModels,
                ExportDefinitions = exportDefinitionBindingModels,
                EvaluatedStaff = staffEvaluationOfExportBindingModels,
            };

            return previewBindingModel;
        }

        /// <summary>
        /// Makes one GetDalugWageType lookup per wage type in the result and keeps the result's
        /// order; an empty WageTypes list yields an empty list.
        /// </summary>
        private IEnumerable<DetailedDalugWageTypeBindingModel> GetWageTypesAsBindingModels(DalugExportDto dalugExport)
        {
            CheckUtils.EnsureNotNull(dalugExport);

            IList<DetailedDalugWageTypeBindingModel> wageTypeBindingModels = new List<DetailedDalugWageTypeBindingModel>();
            foreach (var evaluatedDalugWageType in dalugExport.WageTypes)
            {
                DetailedDalugWageTypeBindingModel bindingModel = new DetailedDalugWageTypeBindingModel(dalugWageTypeCore.GetDalugWageType(evaluatedDalugWageType.Id));
                wageTypeBindingModels.Add(bindingModel);
            }
            return wageTypeBindingModels;
        }

        private IEnumerable<GetDalugExportDefinitionBindingModel> GetExportDefinitionsAsBindingModels(DalugExportDto dalugExport)
        {
            CheckUtils.EnsureNotNull(dalugExport);

            // Merges the definition ids of all staff and removes duplicates, so a definition
            // shared by many staff members is loaded only once. For example, staff with ids {1,2}
            // and {2,3} give the ids 1, 2 and 3.
            List<long> exportDefinitionIds = dalugExport.Staff.SelectMany(staff => staff.ExportDefinitionIds).Distinct().ToList();

            IList<GetDalugExportDefinitionBindingModel> exportDefinitionBindingModels = new List<GetDalugExportDefinitionBindingModel>();
            foreach (long exportDefinitionId in exportDefinitionIds)
            {
                // Loads each definition by id and wraps it in its binding model.
                GetDalugExportDefinitionBindingModel bindingModel = new GetDalugExportDefinitionBindingModel(dalugExportDefinitionCore.GetExportDefinition(exportDefinitionId));
                exportDefinitionBindingModels.Add(bindingModel);
            }
            return exportDefinitionBindingModels;
        }

        /// <summary>
        /// Produces one entry per evaluated staff member. Only valid staff get wage type figures,
        /// which are taken from the shared monthly capturing calculation.
        /// </summary>
        private IEnumerable<StaffEvaluationOfExportPreviewBindingModel> GenerateStaffEvaluationOfExportBindingModels(DalugExportDto dalugExport)
        {
            CheckUtils.EnsureNotNull(dalugExport);

            // Reads the monthly calculation once outside the loop; every valid staff member is
            // looked up in its Staff list.
            CalculatedMonthlyCapturingDefinitionDto calculatedMonthlyCapturingDefinition = dalugExport.CalculationResult.MonthlyCapturingDefinition;

            IList<StaffEvaluationOfExportPreviewBindingModel> staffEvaluationOfExportPreviewBindingModels = new List<StaffEvaluationOfExportPreviewBindingModel>();
            foreach (var evaluatedStaff in dalugExport.EvaluatedStaff)
            {
                // Wraps the staff member's validity; the same Validity value then decides whether
                // figures are attached.
                ValidityOfStaffOfExportPreviewBindingModel validityOfStaffOfExportPreview = new ValidityOfStaffOfExportPreviewBindingModel(evaluatedStaff.Validity);

                CalculatedMonthlyCapturingDefinitionOfStaffBindingModel? monthlyCapturingDefinitionOfStaffBindingModel;
                //WEB-4331
                if (evaluatedStaff.Validity.IsValid)
                {
                    // Single requires exactly one calculated entry per valid staff id; it throws
                    // if the calculation has no entry or several entries for that staff member.
                    CalculatedMonthlyCapturingDefinitionOfStaffDto? calculatedMonthlyCapturingDefinitionOfStaff = calculatedMonthlyCapturingDefinition.Staff.Single(x => x.StaffId == evaluatedStaff.Id);
                    {
                        // Flattens the two evaluation maps into key/value lists. Time-based wage
                        // types carry a TimeSpan and day-based ones a double, each keyed by wage
                        // type id.
                        monthlyCapturingDefinitionOfStaffBindingModel = new()
                        {
                            TimeSpanWageTypeEvaluation = calculatedMonthlyCapturingDefinitionOfStaff.TimeSpanWageTypeEvaluation.Select(kvp => new GetKeyValuePairBindingModel<long, TimeSpan>() { Key = kvp.Key, Value = kvp.Value }).ToList(),
                            DayWageTypeEvaluation = calculatedMonthlyCapturingDefinitionOfStaff.DayWageTypeEvaluation.Select(kvp => new GetKeyValuePairBindingModel<long, double>() { Key = kvp.Key, Value = kvp.Value }).ToList()
                        };
                    }
                }
                else
                {
                    // Invalid staff are returned without figures, so the client sees null rather
                    // than an empty evaluation.
                    monthlyCapturingDefinitionOfStaffBindingModel = null;
                }

                // Copies the identity, numbers and month definition from the evaluated staff
                // entry. ExportDefinitions holds only ids, which resolve against the top-level
                // ExportDefinitions list.
                StaffEvaluationOfExportPreviewBindingModel staffEvaluationOfExportPreviewBindingModel = new StaffEvaluationOfExportPreviewBindingModel
                {
                    Id = evaluatedStaff.Id,
                    Forename = evaluatedStaff.Forename,
                    Surname = evaluatedStaff.Surname,
                    OriginalStaffNumber = evaluatedStaff.OriginalStaffNumber,
                    StaffNumberForExport = evaluatedStaff.StaffNumberForExport,
                    MonthDefinition = new MonthDefinitionBindingModel(evaluatedStaff.MonthDefinition),
                    ExportDefinitions = evaluatedStaff.ExportDefinitionIds,
                    Validity = validityOfStaffOfExportPreview,
                    MonthlyCapturingDefinition = monthlyCapturingDefinitionOfStaffBindingModel
                };

                staffEvaluationOfExportPreviewBindingModels.Add(staffEvaluationOfExportPreviewBindingModel);
            }

            return staffEvaluationOfExportPreviewBindingModels;
        }
        #endregion

        #region Dummy
        /// <summary>
        /// Returns sample preview data in the same shape as the real endpoints and behind the same
        /// feature check. It is built for all staff and ignores any staff selection.
        /// </summary>
        [HttpPostAttribute]
        [RouteAttribute("generate-dummy")]
        [VerifyFeatureAttribute(FeatureTypeWebApi.Payroll_Export_Start)]
        public async Task<DalugExportPreviewBindingModel> GenerateDummyPreviewForAllStaffAsync([FromBodyAttribute, AccessResourceAttribute] PerformExportForAllStaffBindingModel parameters, CancellationToken cancellationToken = default)
        {
            // Rejects a missing body; only CalendarMonth is used afterwards.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            return await GenerateDummyAsync(parameters, cancellationToken);
        }


        /// <summary>
        /// Builds a fake preview from real master data: all wage types, all export definitions, all
        /// staff and their real month definitions. Validity and wage type figures are invented.
        /// </summary>
        private async Task<DalugExportPreviewBindingModel> GenerateDummyAsync(PerformExportBaseBindingModel parameters, CancellationToken cancellationToken = default)
        {
            // The fixed seed makes the random sequence repeat on every call, so identical master
            // data yields identical sample output. Any added, removed or reordered random.Next
            // call shifts every later value.
            Random random = new Random(535674607);

            // Services are resolved from a fresh resolver and disposed when the using block ends.
            // The locals at the next two lines shadow the injected fields of the same name.
            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                IDalugWageTypeCore dalugWageTypeCore = resolver.Resolve<IDalugWageTypeCore>();
                IDalugExportDefinitionCore dalugExportDefinitionCore = resolver.Resolve<IDalugExportDefinitionCore>();

                TMWebCoreInterfaces.StaffManagement.IStaffCore staffCore = resolver.Resolve<TMWebCoreInterfaces.StaffManagement.IStaffCore>();
                IDalugDeviantStaffNumberCore dalugDeviantStaffNumberCore = resolver.Resolve<IDalugDeviantStaffNumberCore>();
                TMWebCoreInterfaces.IContractAnalysisCore contractAnalysisCore = resolver.Resolve<TMWebCoreInterfaces.IContractAnalysisCore>();

                //  WageType
                IEnumerable<PayrollSystemExport.Extension.Model.WageType.Dalug.DalugWageTypeDto> dalugWageTypes = dalugWageTypeCore.GetDalugWageTypes(null);

                // Loads the detailed form of every wage type for the top-level WageTypes list,
                // with one lookup per wage type.
                IEnumerable<PayrollSystemExport.Extension.Model.WageType.Dalug.DetailedDalugWageTypeDto> detailedDalugWageTypes = dalugWageTypes.Select(dalugWageType => dalugWageTypeCore.GetDalugWageType(dalugWageType.Id)).ToList();

                //  ExportDefinition
                IEnumerable<PayrollSystemExport.Extension.Model.ExportDefinition.Dalug.DalugExportDefinitionDto> exportDefinitions = dalugExportDefinitionCore.GetExportDefinitions();

                // Materialises the ids once so the per-staff shuffling below reuses the same list.
                IEnumerable<long> exportDefinitionIds = exportDefinitions.Select(x => x.Id).ToList();

                //  Staff
                IEnumerable<TMWebModel.Staff.StaffDto> allStaff = await staffCore.GetStaffAsync(true, cancellationToken);

                IEnumerable<long> allStaffIds = allStaff.Select(x => x.Id).ToList();

                // Fetches deviant staff numbers for all staff in a single call; the lookup further
                // down expects exactly one entry per staff id.
                IEnumerable<PayrollSystemExport.Extension.Model.Staff.DalugDeviantStaffNumberDto> deviantStaffNumbers = dalugDeviantStaffNumberCore.GetDeviantStaffNumbers(allStaffIds);

                // Requests month definitions for the range built from the single requested month,
                // so each staff member's inner map is expected to hold exactly one month.
                IDictionary<long, IDictionary<TMWebModel.Calculation.Month.CalculationMonthDto, TMWebModel.Calculation.MonthDefinitionDto>> monthDefinitionOfStaffMap = await contractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(parameters.CalendarMonth.ToCalculationMonthDto().ToCalculationMonthRange(), allStaffIds, cancellationToken);

                // Counts staff positions to mark every third one as invalid. The post-increment
                // tests 0, 1, 2, 3, ..., so positions 2, 5, 8 (the third, sixth and ninth staff)
                // are the invalid ones.
                int demoNo = 0;
                IList<StaffEvaluationOfExportPreviewBindingModel> staffEvaluationOfExportPreviewBindingModels = new List<StaffEvaluationOfExportPreviewBindingModel>();
                foreach (TMWebModel.Staff.StaffDto staff in allStaff)
                {
                    ValidityOfStaffOfExportPreviewBindingModel validityOfStaffOfExportPreview;
                    if (demoNo++ % 3 == 2)      //  jeder 3. ist ungültig
                    {
                        // Invalid sample staff get every value of the reason enum at once, so the
                        // client can show all reasons.
                        validityOfStaffOfExportPreview = new ValidityOfStaffOfExportPreviewBindingModel
                        {
                            IsValid = false,
                            InvalidityReasons = EnumUtils.GetValues<InvalidStaffOfExportReasonTypeWebApi>()
                        };
                    }
                    else
                    {
                        validityOfStaffOfExportPreview = new ValidityOfStaffOfExportPreviewBindingModel
                        {
                            IsValid = true,
                            InvalidityReasons = Enumerable.Empty<InvalidStaffOfExportReasonTypeWebApi>()
                        };
                    }

                    //  Evaluation
                    CalculatedMonthlyCapturingDefinitionOfStaffBindingModel? monthlyCapturingDefinitionOfStaff;
                    // Only valid staff get random figures; invalid ones get null, as in the real
                    // preview path.
                    if (validityOfStaffOfExportPreview.IsValid)
                    {
                        List<PayrollSystemExport.Extension.Model.WageType.Dalug.DalugWageTypeDto> holidayDalugWageType = dalugWageTypes.Where(dalugWageType => dalugWageType.Kind == TMWebModel.PayrollSystemExport.WageType.WageTypeKind.Holiday).ToList();
                        // Shuffles by random keys and keeps between 1 and Count items. For 4
                        // holiday wage types, Next(1, 5) picks 1 to 4 of them. With none, Next(1,
                        // 1) returns 1 and Take(1) of an empty list yields nothing.
                        List<PayrollSystemExport.Extension.Model.WageType.Dalug.DalugWageTypeDto> selectedHolidayWageTypes = holidayDalugWageType.OrderBy(dalugWageType => random.Next()).Take(random.Next(1, holidayDalugWageType.Count() + 1)).ToList();

                        List<PayrollSystemExport.Extension.Model.WageType.Dalug.DalugWageTypeDto> dayDalugWageType = dalugWageTypes.Where(dalugWageType => dalugWageType.Kind == TMWebModel.PayrollSystemExport.WageType.WageTypeKind.Day).ToList();
                        // Same shuffle-and-take as for holiday types, applied to the day-based
                        // wage types.
                        List<PayrollSystemExport.Extension.Model.WageType.Dalug.DalugWageTypeDto> selectedDayWageTypes = dayDalugWageType.OrderBy(dalugWageType => random.Next()).Take(random.Next(1, dayDalugWageType.Count() + 1)).ToList();

                        // About one value in four (Next() % 4 == 3) is zero. Other durations are 0
                        // to 43199 minutes, just under 30 days. Day counts come from Next(0, 60) /
                        // 2 and range from 0 to 29.5 in half-day steps.
                        monthlyCapturingDefinitionOfStaff = new CalculatedMonthlyCapturingDefinitionOfStaffBindingModel
                        {
                            TimeSpanWageTypeEvaluation = selectedHolidayWageTypes.Select(dalugWageType => new GetKeyValuePairBindingModel<long, TimeSpan>() { Key = dalugWageType.Id, Value = random.Next() % 4 == 3 ? TimeSpan.Zero : TimeSpan.FromMinutes(random.Next(0, 43200)) }).ToList(),
                            DayWageTypeEvaluation = selectedDayWageTypes.Select(dalugWageType => new GetKeyValuePairBindingModel<long, double> () { Key = dalugWageType.Id, Value = random.Next() % 4 == 3 ? 0 : random.Next(0, 60) / 2d }).ToList(),
                        };
                    }
                    else
                    {
                        monthlyCapturingDefinitionOfStaff = null;
                    }

                    // StaffNumberForExport uses the deviant number when one is set and the normal
                    // staff number otherwise. Both Single calls throw if a staff member lacks
                    // exactly one matching entry.
                    staffEvaluationOfExportPreviewBindingModels.Add(new StaffEvaluationOfExportPreviewBindingModel
                    {
                        Id = staff.Id,
                        Forename = staff.Forename,
                        Surname = staff.Surname,
                        OriginalStaffNumber = staff.StaffNumber,
                        StaffNumberForExport = deviantStaffNumbers.Single(x => x.StaffId == staff.Id).DeviantStaffNumber?.ToString() ?? staff.StaffNumber.ToString(),
                        MonthDefinition = new MonthDefinitionBindingModel(monthDefinitionOfStaffMap.Single(x => x.Key == staff.Id).Value.Values.Single()),
                        ExportDefinitions = exportDefinitionIds.OrderBy(exportDefinitionId => random.Next()).Take(random.Next(1, exportDefinitions.Count() + 1)).OrderBy(exportDefinitionId => exportDefinitionId).ToList(),
                        Validity = validityOfStaffOfExportPreview,
                        MonthlyCapturingDefinition = monthlyCapturingDefinitionOfStaff
                    });
                }

                // The overall validity is fixed to partially successful, since the sample always
                // contains invalid staff whenever there are at least three staff members.
                DalugExportPreviewBindingModel previewBindingModel = new DalugExportPreviewBindingModel
                {
                    Validity = ExportValidityTypeWebApi.PartiallySuccessful,
                    CalendarMonth = parameters.CalendarMonth,
                    WageTypes = detailedDalugWageTypes.Select(detailedDalugWageType => new DetailedDalugWageTypeBindingModel(detailedDalugWageType)).ToList(),
                    ExportDefinitions = exportDefinitions.Select(exportDefinition => new GetDalugExportDefinitionBindingModel(exportDefinition)).ToList(),
                    EvaluatedStaff = staffEvaluationOfExportPreviewBindingModels
                };

                // Every wage type and export definition is returned, not only those used by the
                // sample staff, unlike the real preview.
                return previewBindingModel;
            }
        }
        #endregion
    }
}
