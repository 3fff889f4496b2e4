/*
 * Subclasses hand PerformAsync a row generator plus a staff and period selection. PerformAsync
 * builds the file name from the selection, runs the generator, the
 * SetExportResultBasedOnEvaluationDtos hook and the abstract GenerateExportFileAsync, then writes
 * the result file, saves the zip and creates the user document. The file name, file generation and
 * result file stages each sit in their own try block, so a failure there becomes an internal
 * error. The ExportResult and ExportZipFileCreator live only for one call, and the instance keeps
 * just its services. GetIdsOfSelectedStaffAsync and
 * GetIncludedCustomStaffMasterDataDefinitionsAsync are helpers for subclasses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Properties;
using IXSALIA.TMWeb.TMWebExporter.Interfaces;
using IXSALIA.TMWeb.TMWebExporter.Model.Result;
using IXSALIA.TMWeb.TMWebModel.Staff.MasterData;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.Evaluation
{
    /// <summary>
    /// The pipeline every evaluation export runs through: generate the evaluation rows, render them
    /// into one XLSX/CSV file, pack it with the result file into a zip archive and store that as user
    /// document of the initiator. Failures of the generation are recorded in the result, so the user
    /// document is still created (its name then carries the prefix for not successful generation).
    /// </summary>
    /// <typeparam name="TEvaluationDto">The type of one generated evaluation row.</typeparam>
    public abstract class BaseEvaluationExportCore<TEvaluationDto>
    {
        /// <summary>
        /// Static in a generic class, so each closed type, such as the one for
        /// CreditedTimeOverviewDto, gets its own logger.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<BaseEvaluationExportCore<TEvaluationDto>>();

        private readonly IUserDocumentCore userDocumentCore;

        private readonly IExportResultFileGenerator exportResultFileGenerator;

        /// <summary>
        /// The staff, staff group and master data definition services are exposed to subclasses.
        /// The user document core and result file generator stay private because only the final
        /// steps of PerformAsync use them.
        /// </summary>
        protected BaseEvaluationExportCore(IUserDocumentCore userDocumentCore, IExportResultFileGenerator exportResultFileGenerator, IStaffCore staffCore,
            IStaffGroupCoreBase staffGroupCoreBase, ICustomStaffMasterDataDefinitionCore customStaffMasterDataDefinitionCore)
        {
            this.userDocumentCore = userDocumentCore;

            this.exportResultFileGenerator = exportResultFileGenerator;

            StaffCore = staffCore;

            StaffGroupCoreBase = staffGroupCoreBase;

            CustomStaffMasterDataDefinitionCore = customStaffMasterDataDefinitionCore;
        }

        protected IStaffCore StaffCore { get; }

        protected IStaffGroupCoreBase StaffGroupCoreBase { get; }

        protected ICustomStaffMasterDataDefinitionCore CustomStaffMasterDataDefinitionCore { get; }

        /// <summary>
        /// Renders the generated rows into the export file (XLSX or CSV, as the parameters ask).
        /// </summary>
        protected abstract Task<Stream> GenerateExportFileAsync(
            BaseEvaluationExportParametersDto parameters,
            IEnumerable<TEvaluationDto> evaluationDtos,
            EvaluationExportSelection evaluationExportSelection,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Its value names the export in log messages and in the file name, including the fallback
        /// name used when the full name cannot be built.
        /// </summary>
        protected abstract ExportedEvaluationType GetEvaluationType();

        /// <summary>
        /// Lets an export add staff or errors taken from its rows to the export result. By default the
        /// file alone carries the output.
        /// </summary>
        protected virtual void SetExportResultBasedOnEvaluationDtos(ExportResult exportResult, IEnumerable<TEvaluationDto> evaluationDtos)
        {
        }

        /// <summary>
        /// Runs one whole export. The generator delegate is called only after the file name is
        /// built, and any exception it throws is recorded rather than passed to the caller.
        /// </summary>
        protected async Task PerformAsync(
            BaseEvaluationExportParametersDto parameters,
            Func<Task<IEnumerable<TEvaluationDto>>> generateEvaluationDtosAsync,
            EvaluationExportSelection evaluationExportSelection,
            CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, generateEvaluationDtosAsync, evaluationExportSelection);

            // Collects the errors of every stage in this call. It later becomes the result file
            // and decides whether the document name gets the failure prefix.
            var exportResult = new ExportResult();

            // CreateUserDocumentAsync reads ZipFile and CreationDate from this creator, so every
            // step, including document creation, runs inside this using block.
            using (var exportZipFileCreator = new ExportZipFileCreator())
            {
                string fileNameWithoutExtension;
                try
                {
                    // For a Single selection this loads the staff member. If that or any other
                    // step throws, the fallback below keeps the export going with only the
                    // translated evaluation type as its name.
                    fileNameWithoutExtension = await GetFileNameWithoutExtensionAsync(exportZipFileCreator, evaluationExportSelection.StaffSelection, cancellationToken);
                }
                catch (Exception e)
                {
                    logger.Error($"cannot generate file name for export of {GetEvaluationType()}", e);

                    exportResult.AddOverallErrorType(OverallErrorType.InternalError);
                    fileNameWithoutExtension = TranslationUtils.TranslateExportedEvaluationType(GetEvaluationType());
                }

                try
                {
                    // ToList runs the generator once and fixes the rows, so the result hook and
                    // the renderer see the same list. The delegate is called without a token, so
                    // it only observes cancellation through a token it captured itself.
                    var evaluationDtos = (await generateEvaluationDtosAsync()).ToList();

                    // Called before rendering, so staff or errors taken from the rows are already
                    // in the result even if rendering then fails.
                    SetExportResultBasedOnEvaluationDtos(exportResult, evaluationDtos);

                    var exportFileAsStream = await GenerateExportFileAsync(parameters, evaluationDtos, evaluationExportSelection, cancellationToken);

                    // GetFileExtension throws for an unknown file type. Inside this try, that
                    // becomes an internal error, and the zip then holds no evaluation file.
                    await exportZipFileCreator.AddEvaluationExportFileAsync(exportFileAsStream, $"{fileNameWithoutExtension}.{GetFileExtension(parameters.FileType)}", cancellationToken);
                }
                catch (Exception e)
                {
                    // Catching Exception also catches OperationCanceledException, so a
                    // cancellation during generation or rendering is logged and recorded like any
                    // other failure.
                    logger.Error($"cannot generate export file of {GetEvaluationType()}", e);

                    exportResult.AddOverallErrorType(OverallErrorType.InternalError);
                }

                ExportResultDto exportResultDto;
                try
                {
                    // Building the DTO and building and saving the CSV share one try, so a failure
                    // in any of them leads to the failed result built below.
                    exportResultDto = exportResult.ToExportResultDto();

                    await exportZipFileCreator.SaveResultFileAsync(exportResultFileGenerator.GenerateCsvFile(exportResultDto), cancellationToken);
                }
                catch (Exception e)
                {
                    logger.Error("cannot generate and store result file", e);

                    // This replacement has Overall set to Failed, so the document name gets the
                    // not-successful prefix. No result CSV is built from it.
                    exportResultDto = new ExportResultDto
                    {
                        Overall = OverallResultType.Failed,
                        ErrorTypes = new[] { OverallErrorType.InternalError }
                    };
                }

                // Unlike the stages above, saving the zip and creating the document are not
                // wrapped in a try, so their exceptions reach the caller.
                await exportZipFileCreator.SaveZipFileAsync(cancellationToken);

                await CreateUserDocumentAsync(parameters, exportZipFileCreator, fileNameWithoutExtension, exportResultDto, cancellationToken);
            }
        }

        /// <summary>
        /// The ids of the active staff the selection names; a staff group gives its staff assigned today.
        /// </summary>
        protected async Task<IEnumerable<long>> GetIdsOfSelectedStaffAsync(StaffSelection staffSelection, CancellationToken cancellationToken = default)
        {
            // Id is read only for Single and Group, so an All selection may leave it unset. Group
            // membership is taken at the current moment, not for any exported period.
            CheckUtils.EnsureNotNull(staffSelection);

            switch (staffSelection.SelectionType)
            {
                case StaffSelectionType.All:
                    return await StaffCore.GetIdsOfStaffAsync(true, cancellationToken);
                case StaffSelectionType.Single:
                    return ((long)staffSelection.Id).ToEnumerable();
                case StaffSelectionType.Group:
                    return await StaffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync((long)staffSelection.Id, ItensoDateUtils.Now, true, cancellationToken);
                default:
                    throw new NotSupportedException($"not implemented for {staffSelection.SelectionType}");
            }
        }

        /// <summary>
        /// The custom master data definitions whose ids are requested; requested ids without a
        /// definition are ignored.
        /// </summary>
        protected async Task<IEnumerable<CustomStaffMasterDataDefinitionDto>> GetIncludedCustomStaffMasterDataDefinitionsAsync(IEnumerable<long> includingCustomStaffMasterDataDefinitionIds, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(includingCustomStaffMasterDataDefinitionIds);

            // With no ids requested, returns at once without loading any definitions.
            if (includingCustomStaffMasterDataDefinitionIds.Empty())
            {
                return Enumerable.Empty<CustomStaffMasterDataDefinitionDto>();
            }

            var definitions = await CustomStaffMasterDataDefinitionCore.GetDefinitionsAsync(cancellationToken);

            // Keeps the order of the loaded definitions, not of the request. For example,
            // requesting 9, 3 and 3 against loaded definitions 3, 5 and 9 gives 3 then 9, each
            // once. ToList fixes the result before returning.
            return definitions.Where(definition => includingCustomStaffMasterDataDefinitionIds.Contains(definition.Id)).ToList();
        }

        /// <summary>
        /// Maps XLSX to xlsx and CSV to csv; any other value throws NotSupportedException.
        /// </summary>
        private static string GetFileExtension(EvaluationExportFileType fileType)
        {
            switch (fileType)
            {
                case EvaluationExportFileType.XLSX:
                    return "xlsx";
                case EvaluationExportFileType.CSV:
                    return "csv";
                default:
                    throw new NotSupportedException($"not implemented for {fileType}");
            }
        }

        private async Task CreateUserDocumentAsync(BaseEvaluationExportParametersDto parameters, ExportZipFileCreator exportZipFileCreator, string fileNameWithoutExtension, ExportResultDto exportResult, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, exportZipFileCreator, fileNameWithoutExtension, exportResult);

            // Any Overall value other than Successful, not only Failed, adds the prefix and a
            // space, so a name X becomes the prefix, a space and X.zip.
            var originalName = fileNameWithoutExtension + ".zip";

            if (exportResult.Overall != OverallResultType.Successful)
            {
                originalName = Resources.PrefixForNotSuccessfulGeneration + " " + originalName;
            }

            // Only the initiator's id is set on the creator. The content, size and creation date
            // all come from the same zip creator.
            await userDocumentCore.CreateUserDocumentFromFileAsync(new UserDocumentDto
            {
                CreationDate = exportZipFileCreator.CreationDate,
                Creator = new TMWebModel.User.UserDto { Id = parameters.Initiator },
                OriginalName = originalName,
                FileSize = exportZipFileCreator.ZipFile.Length,
                Type = UserDocumentType.EvaluationExportFile
            }, exportZipFileCreator.ZipFile, false, cancellationToken);
        }

        private async Task<string> GetFileNameWithoutExtensionAsync(ExportZipFileCreator exportZipFileCreator, StaffSelection staffSelection, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(exportZipFileCreator, staffSelection);

            var staffSelectionAsString = await ConvertStaffSelectionToStringAsync(staffSelection, cancellationToken);

            // The name is the translated evaluation type, the For resource, the selection text, a
            // dash and the creator's date string.
            var fileName = $"{TranslationUtils.TranslateExportedEvaluationType(GetEvaluationType())} {Resources.For} {staffSelectionAsString} - {exportZipFileCreator.GetCreationDateAsString()}";

            // Characters not allowed in file names, such as a slash in a staff name, are replaced
            // with spaces.
            return FileUtils.ReplaceInvalidFileNameCharsOfFileName(fileName, ' ');
        }

        private async Task<string> ConvertStaffSelectionToStringAsync(StaffSelection staffSelection, CancellationToken cancellationToken = default)
        {
            switch (staffSelection.SelectionType)
            {
                case StaffSelectionType.All:
                    return Resources.OriginalStaffSelection_All;
                case StaffSelectionType.Single:
                    var staffDto = await StaffCore.GetStaffAsync((long)staffSelection.Id, cancellationToken);
                    return staffDto.Forename + " " + staffDto.Surname;
                case StaffSelectionType.Group:
                    return StaffGroupCoreBase.GetNameOfStaffGroup((long)staffSelection.Id);
                default:
                    throw new NotSupportedException($"cannot convert {staffSelection.SelectionType} to string");
            }
        }
    }
}
