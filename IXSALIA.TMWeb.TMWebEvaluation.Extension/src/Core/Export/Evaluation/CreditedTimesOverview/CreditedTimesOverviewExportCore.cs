/*
 * Offers six entry points, one for each pairing of all staff, a single staff member or a staff
 * group with a day frame or a calculation month range. Each builds a staff selection and a
 * deferred call to the credited time overview core, then passes both to PerformForDatesAsync or
 * PerformForMonthsAsync. Those add the period selection and run the base export pipeline. When the
 * pipeline needs the file, GenerateExportFileAsync gathers master data for the staff found in the
 * rows, premium definitions and the requested custom master data definitions. It converts all of
 * this into the exporter's parameter DTO and has the credited time overview exporter render it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.CreditedTimesOverview;
using IXSALIA.TMWeb.TMWebExporter.Interfaces;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using EvaluationExportTimeSpanRenderingType = IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.EvaluationExportTimeSpanRenderingType;
using Selection = IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.CreditedTimesOverview
{
    /// <summary>
    /// Exports the credited times overview of the selected staff for a range of days or of
    /// calculation months.
    /// </summary>
    public class CreditedTimesOverviewExportCore : BaseEvaluationExportCore<CreditedTimeOverviewDto>, ICreditedTimesOverviewExportCore
    {
        /// <summary>
        /// These three services are used only by this export: one generates the rows, one renders
        /// the file and one supplies premium definitions.
        /// </summary>
        private readonly ICreditedTimeOverviewCore creditedTimeOverviewCore;
        private readonly ICreditedTimeOverviewExporter creditedTimeOverviewExporter;
        private readonly IPremiumDefinitionCore premiumDefinitionCore;

        public CreditedTimesOverviewExportCore(
            ICreditedTimeOverviewCore creditedTimeOverviewCore,
            ICreditedTimeOverviewExporter creditedTimeOverviewExporter,
            IPremiumDefinitionCore premiumDefinitionCore,
            IUserDocumentCore userDocumentCore,
            IExportResultFileGenerator exportResultFileGenerator,
            IStaffCore staffCore,
            IStaffGroupCoreBase staffGroupCoreBase,
            ICustomStaffMasterDataDefinitionCore customStaffMasterDataDefinitionCore)
            : base(userDocumentCore, exportResultFileGenerator, staffCore, staffGroupCoreBase, customStaffMasterDataDefinitionCore)
        {
            this.creditedTimeOverviewCore = creditedTimeOverviewCore;
            this.creditedTimeOverviewExporter = creditedTimeOverviewExporter;
            this.premiumDefinitionCore = premiumDefinitionCore;
        }

        /// <summary>
        /// The lambda does not run here. PerformAsync calls it after building the file name and
        /// without a token, so the lambda captures this method's cancellation token itself.
        /// </summary>
        public async Task PerformForAllStaffAsync(CreditedTimeOverviewExportParametersDto parameters, IDateFrame dates, CancellationToken cancellationToken = default)
        {
            await PerformForDatesAsync(parameters, dates, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.All },
                () => creditedTimeOverviewCore.GenerateCreditedTimeOverviewForAllStaffAndDaysAsync(dates, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Month-range twin of the method above. The All selection carries no Id, which the base
        /// class reads only for Single and Group.
        /// </summary>
        public async Task PerformForAllStaffAsync(CreditedTimeOverviewExportParametersDto parameters, CalculationMonthRangeDto calculationMonths, CancellationToken cancellationToken = default)
        {
            await PerformForMonthsAsync(parameters, calculationMonths, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.All },
                () => creditedTimeOverviewCore.GenerateCreditedTimeOverviewForAllStaffAndMonthsAsync(calculationMonths, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// staffId is used twice: in the selection, which names the file, and in the generator
        /// call, which produces the rows.
        /// </summary>
        public async Task PerformForSingleStaffAsync(CreditedTimeOverviewExportParametersDto parameters, long staffId, IDateFrame dates, CancellationToken cancellationToken = default)
        {
            await PerformForDatesAsync(parameters, dates, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.Single, Id = staffId },
                () => creditedTimeOverviewCore.GenerateCreditedTimeOverviewForSingleStaffAndDaysAsync(dates, staffId, cancellationToken), cancellationToken);
        }

        public async Task PerformForSingleStaffAsync(CreditedTimeOverviewExportParametersDto parameters, long staffId, CalculationMonthRangeDto calculationMonths, CancellationToken cancellationToken = default)
        {
            await PerformForMonthsAsync(parameters, calculationMonths, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.Single, Id = staffId },
                () => creditedTimeOverviewCore.GenerateCreditedTimeOverviewForSingleStaffAndMonthsAsync(calculationMonths, staffId, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// The file is named after the staff group, while the rows come from the group's staff as
        /// the overview core resolves them.
        /// </summary>
        public async Task PerformForStaffOfStaffGroupAsync(CreditedTimeOverviewExportParametersDto parameters, long staffGroupId, IDateFrame dates, CancellationToken cancellationToken = default)
        {
            await PerformForDatesAsync(parameters, dates, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.Group, Id = staffGroupId },
                () => creditedTimeOverviewCore.GenerateCreditedTimeOverviewForStaffOfStaffGroupAndDaysAsync(dates, staffGroupId, cancellationToken), cancellationToken);
        }

        public async Task PerformForStaffOfStaffGroupAsync(CreditedTimeOverviewExportParametersDto parameters, long staffGroupId, CalculationMonthRangeDto calculationMonths, CancellationToken cancellationToken = default)
        {
            await PerformForMonthsAsync(parameters, calculationMonths, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.Group, Id = staffGroupId },
                () => creditedTimeOverviewCore.GenerateCreditedTimeOverviewForStaffOfStaffGroupAndMonthsAsync(calculationMonths, staffGroupId, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Wraps the day frame in a Dates period selection so the exporter knows which kind of
        /// period to render. The parameters and dates are checked before the base pipeline starts,
        /// so a null here is not turned into a recorded error.
        /// </summary>
        private async Task PerformForDatesAsync(CreditedTimeOverviewExportParametersDto parameters, IDateFrame dates, Selection.StaffSelection staffSelection,
            Func<Task<IEnumerable<CreditedTimeOverviewDto>>> generateCreditedTimeOverviewsAsync, CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(parameters, dates);

            var periodSelection = new Selection.PeriodSelection
            {
                Type = Selection.PeriodSelectionType.Dates,
                Dates = dates
            };
            await PerformAsync(parameters, generateCreditedTimeOverviewsAsync, new EvaluationExportSelection { StaffSelection = staffSelection, PeriodSelection = periodSelection }, cancellationToken);
        }

        /// <summary>
        /// Same as PerformForDatesAsync, but with a Months period selection that holds the
        /// calculation month range.
        /// </summary>
        private async Task PerformForMonthsAsync(CreditedTimeOverviewExportParametersDto parameters, CalculationMonthRangeDto calculationMonths, Selection.StaffSelection staffSelection,
            Func<Task<IEnumerable<CreditedTimeOverviewDto>>> generateCreditedTimeOverviewsAsync, CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(parameters, calculationMonths);

            var periodSelection = new Selection.PeriodSelection
            {
                Type = Selection.PeriodSelectionType.Months,
                Months = calculationMonths
            };
            await PerformAsync(parameters, generateCreditedTimeOverviewsAsync, new EvaluationExportSelection { StaffSelection = staffSelection, PeriodSelection = periodSelection }, cancellationToken);
        }

        protected override async Task<Stream> GenerateExportFileAsync(
            BaseEvaluationExportParametersDto parameters,
            IEnumerable<CreditedTimeOverviewDto> creditedTimeOverviews,
            EvaluationExportSelection evaluationExportSelection,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, creditedTimeOverviews, evaluationExportSelection);

            // The cast holds for every call made from this class, since each entry point passes a
            // CreditedTimeOverviewExportParametersDto. If it failed, PerformAsync would catch the
            // exception and record an internal error.
            var parametersDto = (CreditedTimeOverviewExportParametersDto)parameters;

            // Distinct loads master data once per staff member: rows for staff 4, 4 and 9 give ids
            // 4 and 9. Staff without rows are not looked up, and no rows means an empty id list.
            var staffIds = creditedTimeOverviews.Select(creditedTimeOverview => creditedTimeOverview.Staff.Id).Distinct().ToList();
            var staffWithMasterData = await StaffCore.GetStaffWithMasterDataAsync(staffIds, cancellationToken);
            var premiumDefinitions = await premiumDefinitionCore.GetPremiumDefinitionsAsync(true, cancellationToken);
            // Returns an empty list without calling the service when no custom master data ids are
            // requested.
            var customStaffMasterDataDefinitions = await GetIncludedCustomStaffMasterDataDefinitionsAsync(parametersDto.IncludingCustomStaffMasterDataDefinitionIds, cancellationToken);

            // Builds the exporter's own parameter type. It shares its name with the input type, so
            // it is written with its full namespace. Each collection is converted with ToList so
            // the exporter gets materialized lists. When IsTimeSpanRenderingDecimal is true,
            // durations are rendered AsDouble; otherwise they are rendered AsTimeSpan.
            var parametersExport = new TMWebExporter.Model.Evaluation.CreditedWorkingTimes.CreditedTimeOverviewExportParametersDto
            {
                FileType = ExportDtoConversionUtils.ToEvaluationExportFileType(parameters.FileType),
                PeriodSelection = ExportDtoConversionUtils.ToPeriodSelectionDto(evaluationExportSelection.PeriodSelection),
                Staff = staffWithMasterData.Select(ExportDtoConversionUtils.ToExtendedStaffInformationDto).ToList(),
                PremiumDefinitions = premiumDefinitions.Select(ExportDtoConversionUtils.ToBasicPremiumDefinitionDto).ToList(),
                EvaluationData = creditedTimeOverviews.Select(ExportDtoConversionUtils.ToCreditedTimeOverviewForStaffDto).ToList(),
                TimeSpanRenderingType = parametersDto.IsTimeSpanRenderingDecimal ? EvaluationExportTimeSpanRenderingType.AsDouble : EvaluationExportTimeSpanRenderingType.AsTimeSpan,
                CustomStaffMasterDataDefinitions = customStaffMasterDataDefinitions.Select(ExportDtoConversionUtils.ToCustomStaffMasterDataDefinitionDto).ToList()
            };

            // The exporter returns the file as a stream, which PerformAsync then adds to the zip
            // under the built name.
            return creditedTimeOverviewExporter.GenerateFile(parametersExport);
        }

        /// <summary>
        /// Names this export as CreditedTimesOverview in the file name and in log messages.
        /// </summary>
        protected override ExportedEvaluationType GetEvaluationType()
        {
            return ExportedEvaluationType.CreditedTimesOverview;
        }
    }
}
