/*
 * Builds a report of the current state of selected staff: master data, the contract assignment
 * covering today and the linked user. Three public entry points turn all staff, one staff member
 * or a staff group into a StaffSelection. They share one private path that hands PerformAsync a
 * delegate producing the rows. GenerateStaffDataReportsAsync joins three batched loads per staff
 * in memory. The GenerateExportFileAsync override adds all contracts and custom staff master data
 * definitions before the exporter writes the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffDataReport;
using IXSALIA.TMWeb.TMWebExporter.Interfaces;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebModel.User;
using Selection = IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.StaffDataReport
{
    /// <summary>
    /// Exports the master data of the selected staff together with their contract assigned today
    /// and their assigned user.
    /// </summary>
    public class StaffDataReportExportCore : BaseEvaluationExportCore<StaffDataReportDto>, IStaffDataReportExportCore
    {
        private readonly IContractCore contractCore;
        private readonly IUserCore userCore;
        private readonly IStaffDataReportExporter staffDataReportExporter;

        /// <summary>
        /// The first three dependencies are kept here; the other five go unchanged to the base
        /// class, which exposes the StaffCore and CustomStaffMasterDataDefinitionCore used below.
        /// </summary>
        public StaffDataReportExportCore(
            IContractCore contractCore,
            IUserCore userCore,
            IStaffDataReportExporter staffDataReportExporter,
            IUserDocumentCore userDocumentCore,
            IExportResultFileGenerator exportResultFileGenerator,
            IStaffCore staffCore,
            IStaffGroupCoreBase staffGroupCoreBase,
            ICustomStaffMasterDataDefinitionCore customStaffMasterDataDefinitionCore)
            : base(userDocumentCore, exportResultFileGenerator, staffCore, staffGroupCoreBase, customStaffMasterDataDefinitionCore)
        {
            this.contractCore = contractCore;
            this.userCore = userCore;
            this.staffDataReportExporter = staffDataReportExporter;
        }

        public async Task PerformForAllStaffAsync(StaffDataReportExportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            await PerformForStaffSelectionAsync(parameters, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.All }, cancellationToken);
        }

        public async Task PerformForSingleStaffAsync(StaffDataReportExportParametersDto parameters, long staffId, CancellationToken cancellationToken = default)
        {
            await PerformForStaffSelectionAsync(parameters, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.Single, Id = staffId }, cancellationToken);
        }

        /// <summary>
        /// Id holds a staff group id here but a staff id for a Single selection, and stays unset
        /// for All.
        /// </summary>
        public async Task PerformForStaffOfStaffGroupAsync(StaffDataReportExportParametersDto parameters, long staffGroupId, CancellationToken cancellationToken = default)
        {
            await PerformForStaffSelectionAsync(parameters, new Selection.StaffSelection { SelectionType = Selection.StaffSelectionType.Group, Id = staffGroupId }, cancellationToken);
        }

        private async Task PerformForStaffSelectionAsync(StaffDataReportExportParametersDto parameters, Selection.StaffSelection staffSelection, CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(parameters);

            // The report shows the current state, so it has no period.
            var evaluationExportSelection = new EvaluationExportSelection
            {
                StaffSelection = staffSelection
            };
            // The lambda is not run here; the staff ids are resolved and the rows built only when
            // PerformAsync invokes it.
            await PerformAsync(
                parameters,
                async () => await GenerateStaffDataReportsAsync(await GetIdsOfSelectedStaffAsync(staffSelection, cancellationToken), cancellationToken),
                evaluationExportSelection,
                cancellationToken);
        }

        /// <summary>
        /// Returns one DTO per staff record from GetStaffWithMasterDataAsync, in that order.
        /// </summary>
        private async Task<IEnumerable<StaffDataReportDto>> GenerateStaffDataReportsAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken)
        {
            CheckUtils.EnsureNotNull(staffIds);

            var staffWithMasterData = await StaffCore.GetStaffWithMasterDataAsync(staffIds, cancellationToken);

            // Read once so the one-day frame and the coverage test below use the same value.
            var today = ItensoDateUtils.Now;
            // The frame from today to today limits the lookup to this day; the result is keyed by
            // staff id and holds a sequence of assignments for each.
            var contractAssignments = await contractCore.GetContractAssignmentsAsync(staffIds, new DateFrame(today, today), cancellationToken);

            var userIds = staffWithMasterData.Where(staff => staff.UserId.HasValue).Select(staff => staff.UserId.Value).ToList();
            // Staff without a linked user were skipped above; if no user ids are left, the lookup
            // is skipped and every AssignedUser ends up null.
            IEnumerable<UserDto> users = userIds.Empty() ? Enumerable.Empty<UserDto>() : await userCore.GetUsersWithEmailAndStaffAsync(userIds, cancellationToken);

            // The contract is the last listed assignment covering today: for Jan 1–Jun 30 and Jun
            // 1–Dec 31 with today Jun 15, both cover and the second wins. Staff absent from the
            // dictionary or without a covering assignment get null, and a staff without UserId
            // matches no loaded user.
            return staffWithMasterData
                .Select(staff => new StaffDataReportDto
                {
                    StaffWithMasterData = staff,
                    CurrentContractAssignment = contractAssignments.TryGetValue(staff.Id, out var contractAssignmentsOfStaff)
                        ? contractAssignmentsOfStaff.LastOrDefault(contractAssignment => contractAssignment.StartOfAssignment <= today && contractAssignment.LastDayOfAssignment >= today)
                        : null,
                    AssignedUser = users.FirstOrDefault(user => user.Id == staff.UserId)
                })
                .ToList();
        }

        /// <summary>
        /// Adds all contracts and all custom staff master data definitions, not only those of the
        /// selected staff, then converts everything to the exporter's model.
        /// </summary>
        protected override async Task<Stream> GenerateExportFileAsync(
            BaseEvaluationExportParametersDto parameters,
            IEnumerable<StaffDataReportDto> staffDataReports,
            EvaluationExportSelection evaluationExportSelection,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, staffDataReports, evaluationExportSelection);

            var contracts = await contractCore.GetContractsAsync(cancellationToken);
            var customStaffMasterDataDefinitions = await CustomStaffMasterDataDefinitionCore.GetDefinitionsAsync(cancellationToken);

            // Fully qualified because the exporter model reuses the name of this module's
            // parameter type.
            var parametersExport = new TMWebExporter.Model.Evaluation.StaffDataReport.StaffDataReportExportParametersDto
            {
                FileType = ExportDtoConversionUtils.ToEvaluationExportFileType(parameters.FileType),
                Contracts = contracts.Select(ExportDtoConversionUtils.ToBasicContractDto).ToList(),
                CustomStaffMasterDataDefinitions = customStaffMasterDataDefinitions.Select(ExportDtoConversionUtils.ToCustomStaffMasterDataDefinitionForStaffReportDto).ToList(),
                EvaluationData = staffDataReports.Select(ExportDtoConversionUtils.ToStaffDataReportDto).ToList()
            };

            // The exporter's stream is returned as is; it is neither read nor disposed here.
            return staffDataReportExporter.GenerateFile(parametersExport);
        }

        /// <summary>
        /// Tags the export as a staff data report.
        /// </summary>
        protected override ExportedEvaluationType GetEvaluationType()
        {
            return ExportedEvaluationType.StaffDataReport;
        }
    }
}
