/*
 * Exports one year of leave information for selected staff. Three public entry points build a
 * StaffSelection and share one private path. That path records the selection, with the year as the
 * export's period, and hands PerformAsync a delegate that resolves the staff ids and asks the
 * leave core for that year's data. The GenerateExportFileAsync override casts the parameters back
 * to the leave-specific type and attaches each entry's staff master data and the chosen custom
 * master data definitions. It then passes the result to the leave info exporter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffLeaveInfo;
using IXSALIA.TMWeb.TMWebExporter.Interfaces;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Leave;
using Selection = IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.StaffLeaveInfo
{
    /// <summary>
    /// Exports the leave entitlement and usage of the selected staff for one year.
    /// </summary>
    public class StaffLeaveInfoExportCore : BaseEvaluationExportCore<StaffLeaveInformationDto>, IStaffLeaveInfoExportCore
    {
        /// <summary>
        /// Supplies the year's leave information for a set of staff ids.
        /// </summary>
        private readonly ILeaveCore leaveCore;
        private readonly IStaffLeaveInfoExporter staffLeaveInfoExporter;

        /// <summary>
        /// leaveCore and staffLeaveInfoExporter are kept; the rest go unchanged to the base class.
        /// </summary>
        public StaffLeaveInfoExportCore(
            ILeaveCore leaveCore,
            IStaffLeaveInfoExporter staffLeaveInfoExporter,
            IUserDocumentCore userDocumentCore,
            IExportResultFileGenerator exportResultFileGenerator,
            IStaffCore staffCore,
            IStaffGroupCoreBase staffGroupCoreBase,
            ICustomStaffMasterDataDefinitionCore customStaffMasterDataDefinitionCore)
            : base(userDocumentCore, exportResultFileGenerator, staffCore, staffGroupCoreBase, customStaffMasterDataDefinitionCore)
        {
            this.leaveCore = leaveCore;
            this.staffLeaveInfoExporter = staffLeaveInfoExporter;
        }

        public async Task PerformForAllStaffAsync(StaffLeaveInfoExportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            await PerformForStaffSelectionAsync(parameters, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.All }, cancellationToken);
        }

        /// <summary>
        /// Id carries the single staff id.
        /// </summary>
        public async Task PerformForSingleStaffAsync(StaffLeaveInfoExportParametersDto parameters, long staffId, CancellationToken cancellationToken = default)
        {
            await PerformForStaffSelectionAsync(parameters, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.Single, Id = staffId }, cancellationToken);
        }

        /// <summary>
        /// Id holds the staff group id; for Single it is the staff id and for All it is unset.
        /// </summary>
        public async Task PerformForStaffOfStaffGroupAsync(StaffLeaveInfoExportParametersDto parameters, long staffGroupId, CancellationToken cancellationToken = default)
        {
            await PerformForStaffSelectionAsync(parameters, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.Group, Id = staffGroupId }, cancellationToken);
        }

        private async Task PerformForStaffSelectionAsync(StaffLeaveInfoExportParametersDto parameters, Selection.StaffSelection staffSelection, CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(parameters);

            // Year from the parameters both labels the export's period and, in the delegate below,
            // selects the leave data.
            var evaluationExportSelection = new EvaluationExportSelection
            {
                StaffSelection = staffSelection,
                PeriodSelection = new Selection.PeriodSelection
                {
                    Type = Selection.PeriodSelectionType.Year,
                    Year = parameters.Year
                }
            };
            // Not run here: staff ids are resolved and leave information fetched only when
            // PerformAsync invokes the lambda.
            await PerformAsync(
                parameters,
                async () => await leaveCore.GetStaffLeaveInformationAsync(await GetIdsOfSelectedStaffAsync(staffSelection, cancellationToken), parameters.Year, cancellationToken),
                evaluationExportSelection,
                cancellationToken);
        }

        protected override async Task<Stream> GenerateExportFileAsync(
            BaseEvaluationExportParametersDto parameters,
            IEnumerable<StaffLeaveInformationDto> staffLeaveInformation,
            EvaluationExportSelection evaluationExportSelection,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, staffLeaveInformation, evaluationExportSelection);

            // Precondition: the caller must pass a StaffLeaveInfoExportParametersDto, otherwise
            // this cast throws InvalidCastException.
            var parametersDto = (StaffLeaveInfoExportParametersDto)parameters;

            // Several entries may share a staff id, so ids are made distinct before one batched
            // load; the list is materialized so the lookups below search memory.
            var staffWithMasterData = (await StaffCore.GetStaffWithMasterDataAsync(staffLeaveInformation.Select(information => information.StaffId).Distinct().ToList(), cancellationToken)).ToList();
            // Only the definitions named in IncludingCustomStaffMasterDataDefinitionIds are
            // requested.
            var customStaffMasterDataDefinitions = await GetIncludedCustomStaffMasterDataDefinitionsAsync(parametersDto.IncludingCustomStaffMasterDataDefinitionIds, cancellationToken);

            // Single requires exactly one loaded staff for each entry's StaffId and throws when
            // none or several match; each entry scans the whole staff list.
            var parametersExport = new TMWebExporter.Model.Evaluation.StaffLeaveInfo.StaffLeaveInfoExportParametersDto
            {
                FileType = ExportDtoConversionUtils.ToEvaluationExportFileType(parameters.FileType),
                StaffLeaveInformation = staffLeaveInformation
                    .Select(information => ExportDtoConversionUtils.ToStaffLeaveInformationDto(information, staffWithMasterData.Single(staff => staff.Id == information.StaffId)))
                    .ToList(),
                CustomStaffMasterDataDefinitions = customStaffMasterDataDefinitions.Select(ExportDtoConversionUtils.ToCustomStaffMasterDataDefinitionDto).ToList()
            };

            // The exporter's stream is returned unchanged.
            return staffLeaveInfoExporter.GenerateFile(parametersExport);
        }

        /// <summary>
        /// Tags the export as staff leave information.
        /// </summary>
        protected override ExportedEvaluationType GetEvaluationType()
        {
            return ExportedEvaluationType.StaffLeaveInfo;
        }
    }
}
