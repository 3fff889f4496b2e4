/*
 * Exports a monthly time account list for all staff, one staff member or the staff of one staff
 * group. Each public entry point builds an EvaluationExportSelection describing that staff scope
 * for the given month. It hands the base class's PerformAsync that selection and a delegate that
 * fetches the matching TimeAccountCourseOfStaffForMonthDto records from ITimeAccountListCore. The
 * GenerateExportFileAsync override turns such records into a file stream. It resolves the
 * rendering mode and the requested custom master data fields from the parameters, loads master
 * data for every listed staff member, converts everything into the exporter's parameter model and
 * lets ITimeAccountListExporter write the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.TimeAccountList;
using IXSALIA.TMWeb.TMWebExporter.Interfaces;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using Selection = IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation.TimeAccountList
{
    /// <summary>
    /// Binds the shared evaluation export workflow to time account courses per staff member and
    /// month. The three Perform methods differ only in staff scope and in the fetch delegate they
    /// pass.
    /// </summary>
    public class TimeAccountListExportCore : BaseEvaluationExportCore<TMWebModel.TimeAccount.TimeAccountList.TimeAccountCourseOfStaffForMonthDto>,
        ITimeAccountListExportCore
    {
        /// <summary>
        /// Source of the time account records. It is queried only inside the delegates passed to
        /// PerformAsync, not directly in the Perform methods.
        /// </summary>
        private readonly ITimeAccountListCore timeAccountListCore;
        /// <summary>
        /// Writes the final file from the exporter-side parameter model built in
        /// GenerateExportFileAsync.
        /// </summary>
        private readonly ITimeAccountListExporter timeAccountListExporter;

        /// <summary>
        /// Dependencies other than the two time account services go to the base class. StaffCore
        /// and CustomStaffMasterDataDefinitionCore are later read back from it in
        /// GenerateExportFileAsync.
        /// </summary>
        public TimeAccountListExportCore(
            ITimeAccountListCore timeAccountListCore,
            ITimeAccountListExporter timeAccountListExporter,
            IUserDocumentCore userDocumentCore,
            IExportResultFileGenerator exportResultFileGenerator,
            IStaffCore staffCore,
            IStaffGroupCoreBase staffGroupCoreBase,
            ICustomStaffMasterDataDefinitionCore customStaffMasterDataDefinitionCore)
            : base(userDocumentCore, exportResultFileGenerator, staffCore, staffGroupCoreBase, customStaffMasterDataDefinitionCore)
        {
            this.timeAccountListCore = timeAccountListCore;
            this.timeAccountListExporter = timeAccountListExporter;
        }

        public async Task PerformForAllStaffAsync(TimeAccountListExportParametersDto parameters, CancellationToken cancellationToken = default) {
            CheckUtils.EnsureNotNull(parameters, parameters.Month);
            // A selection of type All carries no Id, so only the month narrows it.
            var evaluationExportSelection = new EvaluationExportSelection {
                StaffSelection = new Selection.StaffSelection {
                    SelectionType = Selection.StaffSelectionType.All
                },
                PeriodSelection = new Selection.PeriodSelection {
                    Type = Selection.PeriodSelectionType.Month,
                    Month = parameters.Month
                }
            };
            await PerformAsync(
                parameters,
                async () => {
                    return await timeAccountListCore.GenerateTimeAccountListForAllStaffAsync(parameters.Month, cancellationToken);
                },
                evaluationExportSelection,
                cancellationToken);

        }

        public async Task PerformForSingleStaffAsync(TimeAccountListExportParametersDto parameters, long staffId, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, parameters.Month);
            var evaluationExportSelection = new EvaluationExportSelection {
                StaffSelection = new Selection.StaffSelection {
                    SelectionType = Selection.StaffSelectionType.Single,
                    Id = staffId
                },
                PeriodSelection = new Selection.PeriodSelection {
                    Type = Selection.PeriodSelectionType.Month,
                    Month = parameters.Month
                }
            };
            await PerformAsync(
                parameters,
                async () => {
                    // The single-staff call yields one record. It is wrapped as a one-element
                    // sequence so this delegate returns the same shape as the all-staff and group
                    // variants.
                    return (await timeAccountListCore.GenerateTimeAccountListForSingleStaffAsync(parameters.Month, staffId, cancellationToken)).ToEnumerable();
                },
                evaluationExportSelection,
                cancellationToken);

        }

        public async Task PerformForStaffOfStaffGroupAsync(TimeAccountListExportParametersDto parameters, long staffGroupId, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, parameters.Month);
            // Id here is the staff group id, not a staff id; SelectionType Group tells the two
            // apart.
            var evaluationExportSelection = new EvaluationExportSelection {
                StaffSelection = new Selection.StaffSelection {
                    SelectionType = Selection.StaffSelectionType.Group,
                    Id = staffGroupId
                },
                PeriodSelection = new Selection.PeriodSelection {
                    Type = Selection.PeriodSelectionType.Month,
                    Month = parameters.Month
                }
            };
            await PerformAsync(
                parameters,
                async () => {
                    return await timeAccountListCore.GenerateTimeAccountListForStaffOfStaffGroupAsync(parameters.Month, staffGroupId, cancellationToken);
                },
                evaluationExportSelection,
                cancellationToken);
        }

        protected override async Task<Stream> GenerateExportFileAsync(
            IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.BaseEvaluationExportParametersDto parameters,
            IEnumerable<TMWebModel.TimeAccount.TimeAccountList.TimeAccountCourseOfStaffForMonthDto> timeAccountLists,
            EvaluationExportSelection evaluationExportSelection,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, timeAccountLists, evaluationExportSelection);
            // Defaults: no custom fields and time span rendering unless the parameters ask
            // otherwise.
            var includingCustomStaffMasterDataDefinitions = Enumerable.Empty<CustomStaffMasterDataDefinitionDto>();
            var timeSpanRenderingType = EvaluationExportTimeSpanRenderingType.AsTimeSpan;
            // Any other parameter type keeps time span rendering and exports no custom master data
            // fields.
            if (parameters is TimeAccountListExportParametersDto parametersDto)
            {
                // The boolean maps onto the exporter's two rendering types: true gives AsDouble,
                // false keeps AsTimeSpan.
                timeSpanRenderingType = parametersDto.IsTimeSpanRenderingDecimal ? EvaluationExportTimeSpanRenderingType.AsDouble : EvaluationExportTimeSpanRenderingType.AsTimeSpan;
                if (!parametersDto.IncludingCustomStaffMasterDataDefinitionIds.Empty())
                {
                    var definitions = await CustomStaffMasterDataDefinitionCore.GetDefinitionsAsync(cancellationToken);
                    // Filters by iterating the loaded definitions, so a requested id with no
                    // matching definition is dropped and a duplicated id still yields its
                    // definition once. The Where runs lazily and is first evaluated by the ToList
                    // further down.
                    includingCustomStaffMasterDataDefinitions = definitions
                        .Where(d => parametersDto.IncludingCustomStaffMasterDataDefinitionIds.Contains(d.Id));
                }
            }
            var staffIds = timeAccountLists.Select(timeAccount => timeAccount.Staff.Id);
            // One batch lookup covers every staff member that appears in the lists.
            var staffWithMasterData = await StaffCore.GetStaffWithMasterDataAsync(staffIds, cancellationToken);
            var timeAccountListsForExport = timeAccountLists
                .Select(timeAccountList => {
                    return TimeAccountCourseOfStaffForMonthForExportDto
                        .FromDto(timeAccountList, staffWithMasterData.Single(staff => staff.Id == timeAccountList.Staff.Id));
                });
            var parametersExport =
                new TMWebExporter.Model.Evaluation.TimeAccountList.TimeAccountListExportParametersDto {
                    FileType = ExportDtoConversionUtils.ToEvaluationExportFileType(parameters.FileType),
                    TimeAccountLists = timeAccountListsForExport
                        .Select(timeAccountList =>
                        {
                            return ExportDtoConversionUtils.ToTimeAccountList(timeAccountList);
                        })
                        .ToList(),
                    TimeSpanRenderingType = timeSpanRenderingType,
                    CustomStaffMasterDataDefinitions = includingCustomStaffMasterDataDefinitions
                        .Select(ExportDtoConversionUtils.ToCustomStaffMasterDataDefinitionDto)
                        .ToList()
                };
            // The exporter call itself is synchronous, and its stream is returned as the task
            // result.
            return timeAccountListExporter.GenerateFile(parametersExport);
        }

        protected override ExportedEvaluationType GetEvaluationType()
        {
            return ExportedEvaluationType.TimeAccountList;
        }

        /// <summary>
        /// Adds nothing to the export result from the evaluation records.
        /// </summary>
        protected override void SetExportResultBasedOnEvaluationDtos(ExportResult exportResult, IEnumerable<TMWebModel.TimeAccount.TimeAccountList.TimeAccountCourseOfStaffForMonthDto> evaluationDtos) {
        }
    }
}
