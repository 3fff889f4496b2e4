/*
 * Exports time balance lists of selected staff over a range of calculation months. Three public
 * entry points build a StaffSelection and share one private path. That path stores the selection
 * with the months as a Months period and hands PerformAsync a delegate that resolves the staff ids
 * and has the time balance list core generate the lists. The GenerateExportFileAsync override
 * loads premium definitions. It passes the period, the distinct staff, those definitions and the
 * converted lists to the time balance list exporter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.Interfaces;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using Selection = IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.TimeBalanceList
{
    /// <summary>
    /// Exports the time balance lists of the selected staff for a range of calculation months.
    /// </summary>
    public class TimeBalanceListExportCore : BaseEvaluationExportCore<TimeBalanceListDto>, ITimeBalanceListExportCore
    {
        private readonly ITimeBalanceListCore timeBalanceListCore;
        private readonly ITimeBalanceListExporter timeBalanceListExporter;
        /// <summary>
        /// Source of the premium definitions sent along with the lists.
        /// </summary>
        private readonly IPremiumDefinitionCore premiumDefinitionCore;

        /// <summary>
        /// The first three dependencies are kept; the other five go unchanged to the base class.
        /// </summary>
        public TimeBalanceListExportCore(
            ITimeBalanceListCore timeBalanceListCore,
            ITimeBalanceListExporter timeBalanceListExporter,
            IPremiumDefinitionCore premiumDefinitionCore,
            IUserDocumentCore userDocumentCore,
            IExportResultFileGenerator exportResultFileGenerator,
            IStaffCore staffCore,
            IStaffGroupCoreBase staffGroupCoreBase,
            ICustomStaffMasterDataDefinitionCore customStaffMasterDataDefinitionCore)
            : base(userDocumentCore, exportResultFileGenerator, staffCore, staffGroupCoreBase, customStaffMasterDataDefinitionCore)
        {
            this.timeBalanceListCore = timeBalanceListCore;
            this.timeBalanceListExporter = timeBalanceListExporter;
            this.premiumDefinitionCore = premiumDefinitionCore;
        }

        /// <summary>
        /// All selection: no Id is needed.
        /// </summary>
        public async Task PerformForAllStaffAsync(TimeBalanceListExportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            await PerformForStaffSelectionAsync(parameters, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.All }, cancellationToken);
        }

        /// <summary>
        /// Single selection: Id is the staff id.
        /// </summary>
        public async Task PerformForSingleStaffAsync(TimeBalanceListExportParametersDto parameters, long staffId, CancellationToken cancellationToken = default)
        {
            await PerformForStaffSelectionAsync(parameters, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.Single, Id = staffId }, cancellationToken);
        }

        /// <summary>
        /// Id holds the staff group id; for Single it is the staff id and for All it is unset.
        /// </summary>
        public async Task PerformForStaffOfStaffGroupAsync(TimeBalanceListExportParametersDto parameters, long staffGroupId, CancellationToken cancellationToken = default)
        {
            await PerformForStaffSelectionAsync(parameters, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.Group, Id = staffGroupId }, cancellationToken);
        }

        private async Task PerformForStaffSelectionAsync(TimeBalanceListExportParametersDto parameters, Selection.StaffSelection staffSelection, CancellationToken cancellationToken)
        {
            // Both the parameters and their CalculationMonths must be set, as the months feed the
            // period and the generation.
            CheckUtils.EnsureNotNull(parameters, parameters.CalculationMonths);

            // The same CalculationMonths object is used for the recorded period and for generating
            // the lists.
            var evaluationExportSelection = new EvaluationExportSelection
            {
                StaffSelection = staffSelection,
                PeriodSelection = new Selection.PeriodSelection
                {
                    Type = Selection.PeriodSelectionType.Months,
                    Months = parameters.CalculationMonths
                }
            };
            // Not run here: staff ids are resolved and lists generated only when PerformAsync
            // invokes the lambda.
            await PerformAsync(
                parameters,
                async () => await timeBalanceListCore.GenerateTimeBalanceListsAsync(await GetIdsOfSelectedStaffAsync(staffSelection, cancellationToken), parameters.CalculationMonths, cancellationToken),
                evaluationExportSelection,
                cancellationToken);
        }

        /// <summary>
        /// Staff are taken from the lists themselves and deduplicated by Id, so 3 staff over 2
        /// months give 6 lists but 3 staff entries; a staff member with no list does not appear.
        /// </summary>
        protected override async Task<Stream> GenerateExportFileAsync(
            BaseEvaluationExportParametersDto parameters,
            IEnumerable<TimeBalanceListDto> timeBalanceLists,
            EvaluationExportSelection evaluationExportSelection,
            CancellationToken cancellationToken = default)
        {
            // All three arguments must be non-null; the period selection is converted for the
            // exporter below.
            CheckUtils.EnsureNotNull(parameters, timeBalanceLists, evaluationExportSelection);

            // Loaded once per export and passed whole, regardless of which staff are in the lists.
            var premiumDefinitions = await premiumDefinitionCore.GetPremiumDefinitionsAsync(true, cancellationToken);

            // A range of months gives one list per staff and month, the staff are named once.
            var parametersExport = new TMWebExporter.Model.Evaluation.TimeBalanceList.TimeBalanceListExportParametersDto
            {
                FileType = ExportDtoConversionUtils.ToEvaluationExportFileType(parameters.FileType),
                PeriodSelection = ExportDtoConversionUtils.ToPeriodSelectionDto(evaluationExportSelection.PeriodSelection),
                Staff = timeBalanceLists
                    .Select(timeBalanceList => timeBalanceList.Staff)
                    .Distinct(staff => staff.Id)
                    .Select(ExportDtoConversionUtils.ToStaffInformationDto)
                    .ToList(),
                PremiumDefinitions = premiumDefinitions.Select(ExportDtoConversionUtils.ToBasicPremiumDefinitionDto).ToList(),
                TimeBalanceLists = timeBalanceLists.Select(ExportDtoConversionUtils.ToTimeBalanceListDto).ToList()
            };

            // The exporter's stream is returned unchanged.
            return timeBalanceListExporter.GenerateFile(parametersExport);
        }

        /// <summary>
        /// Tags the export as a time balance list.
        /// </summary>
        protected override ExportedEvaluationType GetEvaluationType()
        {
            return ExportedEvaluationType.TimeBalanceList;
        }
    }
}
