/*
 * Produces a staff data export for a chosen set of staff: all staff, one staff member, or the
 * current members of a staff group. The three public entry points resolve the staff ids and a
 * StaffSelection, then hand over to PerformForSeveralStaffAsync. That method loads the shared
 * calculation data once and renders one staff info PDF per staff member. It then optionally merges
 * the PDFs, lets mail provisioning run, writes a CSV result file, saves a zip archive and stores
 * it as a user document for the initiator. One ExportResult is passed through every stage and
 * collects per-staff and overall error types, and each stage has its own try/catch, so a failure
 * is recorded rather than aborting the run. Order matters: the file name is built first because
 * the merge, the mails and the user document all use it, and the result file is written only after
 * every stage has recorded its errors.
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
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Selection;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Evaluation;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Properties;
using IXSALIA.TMWeb.TMWebException.Mail;
using IXSALIA.TMWeb.TMWebExporter.Interfaces;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.StaffData;
using IXSALIA.TMWeb.TMWebExporter.Model.Result;
using IXSALIA.TMWeb.TMWebExporter.Model.Result.StaffInfo;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Leave;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.TimeAccount;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Holiday;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Premium;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData
{
    /// <summary>
    /// Holds no mutable instance state besides the injected collaborators; each run creates its own
    /// ExportResult and ExportZipFileCreator, so separate runs share only these collaborators and
    /// the static logger.
    /// </summary>
    public class StaffDataExportCore : IStaffDataExportCore
    {
        /// <summary>
        /// Inside this class, caught exceptions are passed only to this logger; the ExportResult
        /// receives just an error type, so the logs are where the exception details can be found.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<StaffDataExportCore>();

        private readonly IStaffInfoDocumentConfigurationCore staffInfoDocumentConfigurationCore;

        private readonly IStaffCore staffCore;

        private readonly IStaffGroupCoreBase staffGroupCoreBase;

        private readonly IContractAnalysisCore contractAnalysisCore;

        private readonly ITimeAccountBalanceCore timeAccountBalanceCore;

        private readonly ILeaveCore leaveCore;

        private readonly IUserDocumentCore userDocumentCore;

        private readonly ITimeBalanceListCore timeBalanceListCore;

        private readonly IPremiumDefinitionCore premiumDefinitionCore;

        private readonly IAbsenceCauseCore absenceCauseCore;

        private readonly IStaffDataExporter staffDataExporter;

        private readonly IExportResultFileGenerator exportResultFileGenerator;

        /// <summary>
        /// Used only for EvaluateAsync, which gets the provisioning configuration, the loaded
        /// staff, the collected result, the zip creator, the initiator and the file name; an
        /// SmtpConfigurationException it throws is recorded under its own overall error type.
        /// </summary>
        private readonly IProvisioningConfigurationEvaluationCore mailHandlerForStaffDataExport;

        /// <summary>
        /// Assigns the injected collaborators as given, with no null checks, so a missing
        /// dependency only shows up when the step that uses it runs.
        /// </summary>
        public StaffDataExportCore(IStaffInfoDocumentConfigurationCore staffInfoDocumentConfigurationCore, IStaffCore staffCore, IStaffGroupCoreBase staffGroupCoreBase,
            IContractAnalysisCore contractAnalysisCore, ITimeAccountBalanceCore timeAccountBalanceCore, ILeaveCore leaveCore, IUserDocumentCore userDocumentCore,
            ITimeBalanceListCore timeBalanceListCore, IPremiumDefinitionCore premiumDefinitionCore, IAbsenceCauseCore absenceCauseCore, IStaffDataExporter staffDataExporter, IExportResultFileGenerator exportResultFileGenerator,
            IProvisioningConfigurationEvaluationCore mailHandlerForStaffDataExport)
        {
            this.staffInfoDocumentConfigurationCore = staffInfoDocumentConfigurationCore;

            this.staffCore = staffCore;

            this.staffGroupCoreBase = staffGroupCoreBase;

            this.contractAnalysisCore = contractAnalysisCore;

            this.timeAccountBalanceCore = timeAccountBalanceCore;

            this.leaveCore = leaveCore;

            this.userDocumentCore = userDocumentCore;

            this.timeBalanceListCore = timeBalanceListCore;

            this.premiumDefinitionCore = premiumDefinitionCore;

            this.absenceCauseCore = absenceCauseCore;

            this.staffDataExporter = staffDataExporter;

            this.exportResultFileGenerator = exportResultFileGenerator;

            this.mailHandlerForStaffDataExport = mailHandlerForStaffDataExport;
        }

        /// <summary>
        /// Fetches the ids from the staff core, passing true just as the group lookup does, and
        /// labels the selection All so that the archive name uses the all-staff resource text
        /// instead of a person or group name.
        /// </summary>
        public async Task PerformForAllStaffAsync(StaffDataExportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            var idsOfAllStaff = await staffCore.GetIdsOfStaffAsync(true, cancellationToken);

            await PerformForSeveralStaffAsync(parameters, idsOfAllStaff, new StaffSelection
            {
                SelectionType = StaffSelectionType.All
            }, cancellationToken);
        }

        /// <summary>
        /// Needs no id lookup: the one id is both the staff list and the selection id, and
        /// ConvertOriginalStaffSelectionToStringAsync loads that staff member again to put forename
        /// and surname into the file name.
        /// </summary>
        public async Task PerformForSingleStaffAsync(StaffDataExportParametersDto parameters, long staffId, CancellationToken cancellationToken = default)
        {
            await PerformForSeveralStaffAsync(parameters, staffId.ToEnumerable(), new StaffSelection
            {
                SelectionType = StaffSelectionType.Single,
                Id = staffId
            }, cancellationToken);
        }

        /// <summary>
        /// Group membership is resolved at the current moment (ItensoDateUtils.Now), so staff
        /// assigned to the group only at other times are not exported; the group id is kept for the
        /// file name.
        /// </summary>
        public async Task PerformForStaffOfStaffGroupAsync(StaffDataExportParametersDto parameters, long staffGroupId, CancellationToken cancellationToken = default)
        {
            var idsOfStaffOfStaffGroup = await staffGroupCoreBase.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, ItensoDateUtils.Now, true, cancellationToken);

            await PerformForSeveralStaffAsync(parameters, idsOfStaffOfStaffGroup, new StaffSelection
            {
                SelectionType = StaffSelectionType.Group,
                Id = staffGroupId
            }, cancellationToken);
        }

        /// <summary>
        /// Runs every stage against one zip creator and one ExportResult; each stage catches its
        /// own exceptions so that later stages, such as storing the user document, still run after
        /// an earlier failure.
        /// </summary>
        private async Task PerformForSeveralStaffAsync(StaffDataExportParametersDto parameters, IEnumerable<long> staffIds, StaffSelection originalStaffSelection, CancellationToken cancellationToken = default)
        {
            // Null checks come before the zip creator exists, so a null argument ends the call
            // before any file or user document is produced.
            CheckUtils.EnsureNotNull(parameters, staffIds, originalStaffSelection);

            var exportResult = new ExportResult();

            // Everything up to and including the user document creation happens inside this using
            // block, because CreateUserDocumentAsync still reads the creator's ZipFile and
            // CreationDate.
            using (var exportZipFileCreator = new ExportZipFileCreator())
            {
                string fileNameWithoutExtensionForMergedFileAndZipArchive;
                try
                {
                    // The name depends on the creator's creation date and on the selection, and is
                    // needed by the merge, the mail step and the user document, so it is built
                    // before any generation.
                    fileNameWithoutExtensionForMergedFileAndZipArchive = await GetFileNameWithoutExtensionForMergedFileAndZipArchiveAsync(exportZipFileCreator, originalStaffSelection, exportResult.ToExportResultDto(), cancellationToken);
                }
                catch (Exception e)
                {
                    // On failure, for example an unknown selection type or a failed staff or group
                    // lookup, the run continues under a fixed fallback name and is marked with an
                    // overall InternalError.
                    logger.Error("cannot generate file name without extension for merged file and zip archive", e);

                    exportResult.AddOverallErrorType(OverallErrorType.InternalError);
                    fileNameWithoutExtensionForMergedFileAndZipArchive = Resources.StaffDataExportFileNameFallback;
                }

                try
                {
                    // Parameter validation also runs inside this call, so invalid parameters end
                    // up as an overall InternalError here instead of propagating to the caller;
                    // files already produced for earlier staff remain in the creator.
                    await GenerateDocumentsAndEvaluateProvisioningConfigurationAsync(parameters, staffIds, exportResult, exportZipFileCreator, fileNameWithoutExtensionForMergedFileAndZipArchive, cancellationToken);
                }
                catch (Exception e)
                {
                    logger.Error("cannot generate documents for staff and evaluate provisioning configuration", e);

                    exportResult.AddOverallErrorType(OverallErrorType.InternalError);
                }

                ExportResultDto exportResultDto;
                try
                {
                    // Converted only now, so the DTO holds every error recorded by the stages
                    // above; the same DTO decides the name prefix of the user document further
                    // down.
                    exportResultDto = exportResult.ToExportResultDto();

                    // The generated CSV stream is disposed when this try block ends, after
                    // SaveResultFileAsync has written it into the archive.
                    using var resultFileAsStream = exportResultFileGenerator.GenerateCsvFile(exportResultDto);

                    await exportZipFileCreator.SaveResultFileAsync(resultFileAsStream, cancellationToken);
                }
                catch (Exception e)
                {
                    logger.Error("cannot generate and store result file", e);

                    // If writing the result file fails, a Failed result is built by hand so that
                    // the user document is still created, with the not-successful prefix in its
                    // name.
                    exportResultDto = new ExportResultDto
                    {
                        Overall = OverallResultType.Failed,
                        ErrorTypes = new[] {OverallErrorType.InternalError}
                    };
                }

                // Pruning happens only for several staff and only after the mail step had both
                // kinds of files available. Example: three staff with
                // ProvideAsOnlyOneCombinedPdfFileForDownload true delete the three single files
                // and keep the merged one; with the flag false, the merged file is deleted
                // instead. A single staff member's file is never pruned here.
                if (staffIds.Count() > 1)
                {
                    var deleteFilesOfStaff = parameters.ProvisioningConfiguration.ProvideAsOnlyOneCombinedPdfFileForDownload;
                    var deleteFilesOfMergedFile = !parameters.ProvisioningConfiguration.ProvideAsOnlyOneCombinedPdfFileForDownload;

                    exportZipFileCreator.DeleteFiles(deleteFilesOfStaff, deleteFilesOfMergedFile, true);
                }

                // The zip has to be saved before the user document is created, because that step
                // reads ZipFile and its Length.
                await exportZipFileCreator.SaveZipFileAsync(cancellationToken);

                await CreateUserDocumentAsync(parameters, exportZipFileCreator, fileNameWithoutExtensionForMergedFileAndZipArchive, exportResultDto, cancellationToken);
            }
        }

        /// <summary>
        /// Validates, builds the calculation base, renders per-staff files, merges them if asked,
        /// then runs mail provisioning. Per-staff and merge failures are recorded and skipped;
        /// exceptions from validation or from loading the calculation base escape to the caller's
        /// catch.
        /// </summary>
        private async Task GenerateDocumentsAndEvaluateProvisioningConfigurationAsync(StaffDataExportParametersDto parameters, IEnumerable<long> staffIds, ExportResult exportResult, ExportZipFileCreator exportZipFileCreator, string fileNameWithoutExtensionForMergedFileAndZipArchive, CancellationToken cancellationToken)
        {
            StaffDataExportParametersValidation.ValidateParameters(parameters);
            // Loaded once for all staff so that time balance lists, leave data, definitions and
            // corrections are not fetched per person.
            var calculationBase = await GetCalculationBaseAsync(parameters, staffIds, cancellationToken);
            // Read once and reused for every staff member's document.
            var configurationForStaffInfoDocument = staffInfoDocumentConfigurationCore.GetConfigurationForStaffInfoDocument();

            foreach (var currentStaff in calculationBase.Staff)
            {
                // The staff member is registered before generation, so one whose file fails still
                // appears in the result together with its error types.
                exportResult.AddStaff(currentStaff);

                try
                {
                    await PerformExportFileGenerationForSingleStaffAsync(parameters, calculationBase, exportZipFileCreator, currentStaff, exportResult, configurationForStaffInfoDocument, cancellationToken);
                }
                catch (Exception e)
                {
                    logger.Error($"cannot generate export file for staff with id {currentStaff.Id}", e);

                    exportResult.AddErrorTypesForStaff(currentStaff.Id, StaffInfoErrorType.InternalError);
                }
            }

            // A merged file is needed if either the download option or the email option asks for
            // one combined PDF; with neither option set, only the single files exist.
            if (parameters.ProvisioningConfiguration.ProvideAsOnlyOneCombinedPdfFileForDownload || parameters.ProvisioningConfiguration.ProvideAsOnlyOneCombinedPdfFileInEmail)
            {
                try
                {
                    await exportZipFileCreator.CreateMergedFileAsync(fileNameWithoutExtensionForMergedFileAndZipArchive, cancellationToken);
                }
                catch (Exception e)
                {
                    logger.Error("cannot create merged pdf file", e);

                    // A failed merge is recorded as an overall error, but the mail step below
                    // still runs.
                    exportResult.AddOverallErrorType(OverallErrorType.CannotCreateMergedFile);
                }
            }

            try
            {
                // Receives calculationBase.Staff, the staff actually loaded, together with the
                // result collected so far, so mails can reflect errors of the earlier steps.
                await mailHandlerForStaffDataExport.EvaluateAsync(parameters.ProvisioningConfiguration, calculationBase.Staff, exportResult, exportZipFileCreator, parameters.Initiator, fileNameWithoutExtensionForMergedFileAndZipArchive, cancellationToken);
            }
            catch (SmtpConfigurationException e)
            {
                logger.Error("cannot send mails based on the provisioning configuration", e);

                exportResult.AddOverallErrorType(OverallErrorType.CannotSendMailsBasedOnProvisioningConfiguration);
            }
            catch (Exception e)
            {
                logger.Error("cannot send mails based on the provisioning configuration due to an internal error", e);

                exportResult.AddOverallErrorType(OverallErrorType.InternalError);
            }
        }

        /// <summary>
        /// Adds at most one file for the staff member to the archive; no file is added when staff
        /// info generation is turned off or when rendering failed.
        /// </summary>
        private async Task PerformExportFileGenerationForSingleStaffAsync(StaffDataExportParametersDto parameters, StaffDataExportCalculationBaseDto calculationBase, ExportZipFileCreator exportZipFileCreator, StaffDto staff, ExportResult exportResult, ConfigurationForStaffInfoDocumentDto configurationForStaffInfoDocument, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, calculationBase, exportZipFileCreator, staff, exportResult, configurationForStaffInfoDocument);

            if (!parameters.Evaluations.ShouldGenerateStaffInfo)
            {
                return;
            }

            // A null stream means rendering failed and the error type was already recorded for
            // this staff member, so nothing is added to the archive.
            var stream = await GenerateStaffInfoForSingleStaffAsync(staff, parameters, calculationBase, exportResult, configurationForStaffInfoDocument, cancellationToken);
            if (stream == null)
            {
                return;
            }

            await exportZipFileCreator.AddExportFileForStaffAsync(stream, staff, cancellationToken);
        }

        /// <summary>
        /// Loads all data shared by the per-staff step. Time balance lists and leave data are
        /// fetched only when their evaluation is requested, and empty sequences stand in for
        /// anything not requested.
        /// </summary>
        private async Task<StaffDataExportCalculationBaseDto> GetCalculationBaseAsync(StaffDataExportParametersDto parameters, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            // With no ids, no collaborator is called. TimeAccountCorrections,
            // CalculatedTimeAccountCorrections and HolidayDefinitionsAsExportDtos stay unset here,
            // but Staff is empty, so the per-staff code that reads them never runs.
            if (staffIds.Empty())
            {
                return new StaffDataExportCalculationBaseDto
                {
                    AbsenceCauses = Enumerable.Empty<TMWebModel.Absence.AbsenceCauseDto>(),
                    AbsenceCausesAsExportDtos = Enumerable.Empty<TMWebExporter.Model.Absence.BasicAbsenceCauseDto>(),
                    MonthDefinitions = Enumerable.Empty<TMWebModel.Calculation.MonthDefinitionDto>(),
                    PremiumDefinitions = Enumerable.Empty<TMWebModel.Premium.Definition.PremiumDefinitionDto>(),
                    PremiumDefinitionsAsExportDtos = Enumerable.Empty<TMWebExporter.Model.Premium.BasicPremiumDefinitionDto>(),
                    Staff = Enumerable.Empty<StaffDto>(),
                    StaffLeaveInformation = Enumerable.Empty<StaffLeaveInformationDto>(),
                    TimeBalanceLists = Enumerable.Empty<TimeBalanceListDto>()
                };
            }

            // Fetches month definitions for every calculation month selected by any evaluation,
            // for all staff in one list.
            var monthDefinitions = await GetMonthDefinitionsAsync(parameters, staffIds, cancellationToken);
            var staffDtos = await staffCore.GetStaffAsync(staffIds, cancellationToken);

            // Defaults for when no time balance list is requested: the per-staff step treats the
            // null corrections through its null-conditional accessors, and the empty calculated
            // list through its FirstOrDefault fallback.
            IEnumerable<TimeBalanceListDto> timeBalanceLists = Enumerable.Empty<TimeBalanceListDto>();
            TimeAccountCorrectionsDto timeAccountCorrections = null;
            IEnumerable<CalculatedTimeAccountCorrectionsOfStaffDto> calculatedTimeAccountCorrections = Enumerable.Empty<CalculatedTimeAccountCorrectionsOfStaffDto>();
            if (parameters.Evaluations.ShouldGenerateTimeBalanceList)
            {
                // One call generates the lists for all staff for the selected month.
                timeBalanceLists = await timeBalanceListCore.GenerateTimeBalanceListsAsync(staffIds, parameters.Evaluations.TimeBalanceList.CalculationMonth, cancellationToken);

                // Flattens month, weeks and days of every staff member's list into one list;
                // ToList makes the two generators below iterate a materialised list rather than
                // re-running the projection.
                var days = timeBalanceLists.SelectMany(timeBalanceList => timeBalanceList.Month.Weeks).SelectMany(week => week.Days).ToList();

                timeAccountCorrections = GenerateTimeAccountCorrections(days);
                calculatedTimeAccountCorrections = GenerateCalculatedTimeAccountCorrectionsOfStaff(days);
            }

            IEnumerable<StaffLeaveInformationDto> staffLeaveInformation = Enumerable.Empty<StaffLeaveInformationDto>();
            if (parameters.Evaluations.ShouldGenerateLeaveInformation)
            {
                // Leave data is loaded only for the year chosen in the leave information
                // selection.
                staffLeaveInformation = await leaveCore.GetStaffLeaveInformationAsync(staffIds, parameters.Evaluations.LeaveInformation.Year, cancellationToken);
            }

            // Premium definitions and absence causes are loaded for every run, whichever
            // evaluations are selected.
            var premiumDefinitions = await premiumDefinitionCore.GetPremiumDefinitionsAsync(true, cancellationToken);
            var absenceCauses = await absenceCauseCore.GetAbsenceCausesAsync(cancellationToken: cancellationToken);
            // Collects the holiday definitions referenced by the calculated holiday corrections of
            // all staff, de-duplicated by Id. Example: two staff members each with a correction
            // referencing definition 7 give one entry. The list is empty when no time balance list
            // was requested.
            var holidayDefinitions = calculatedTimeAccountCorrections
                                        .SelectMany(calculatedTimeAccountCorrectionsOfStaff => calculatedTimeAccountCorrectionsOfStaff.HolidayTimeAccountCorrections)
                                        .SelectMany(holidayTimeAccountCorrection => holidayTimeAccountCorrection.HolidayDefinitions)
                                        .Distinct(holidayDefinition => holidayDefinition.Id)
                                        .ToList();
            
            // Keeps both the model DTOs and the exporter versions; the exporter lists are
            // converted once here and then reused by every staff member's PDF.
            return new StaffDataExportCalculationBaseDto
            {
                MonthDefinitions = monthDefinitions,
                Staff = staffDtos,
                StaffLeaveInformation = staffLeaveInformation,
                TimeBalanceLists = timeBalanceLists,
                PremiumDefinitions = premiumDefinitions,
                PremiumDefinitionsAsExportDtos = premiumDefinitions.Select(premiumDefinition => premiumDefinition.ToBasicPremiumDefinitionDto()).ToList(),
                AbsenceCauses = absenceCauses,
                AbsenceCausesAsExportDtos = absenceCauses.Select(absenceCause => absenceCause.ToBasicAbsenceCause()).ToList(),
                TimeAccountCorrections = timeAccountCorrections,
                CalculatedTimeAccountCorrections = calculatedTimeAccountCorrections,
                HolidayDefinitionsAsExportDtos = holidayDefinitions.Select(ExportDtoConversionUtils.ToHolidayDefinitionDto).ToList()
            };
        }

        /// <summary>
        /// Combines the corrections of every day of every staff member; the split per staff happens
        /// later in GenerateStaffInfoForSingleStaffAsync by filtering on StaffId.
        /// </summary>
        private static TimeAccountCorrectionsDto GenerateTimeAccountCorrections(IEnumerable<DayOfTimeBalanceListDto> days)
        {
            CheckUtils.EnsureNotNull(days);

            return new TimeAccountCorrectionsDto
            {
                VariableTimeAccountCorrections = days.SelectMany(day => day.VariableTimeAccountCorrections).ToList(),
                FixedTimeAccountCorrections = days.Select(day => day.FixedTimeAccountCorrection).Where(fixedTimeAccountCorrection => fixedTimeAccountCorrection != null).ToList(),
                AutoVariableTimeAccountCorrections = days.SelectMany(day => day.AutoVariableTimeAccountCorrections).ToList(),
                AutoFixedTimeAccountCorrections = days.SelectMany(day => day.AutoFixedTimeAccountCorrections).ToList(),
                AutoIncludedOvertimeTimeAccountCorrections = days.SelectMany(day => day.AutoIncludedOvertimeTimeAccountCorrections).ToList()
            };
        }

        /// <summary>
        /// Groups the days by the staff id of their evaluated working day and creates an entry only
        /// for staff with at least one non-zero holiday correction or at least one premium
        /// correction. Example: a staff member whose only holiday correction is zero and who has no
        /// premium correction gets no entry.
        /// </summary>
        private static IEnumerable<CalculatedTimeAccountCorrectionsOfStaffDto> GenerateCalculatedTimeAccountCorrectionsOfStaff(IEnumerable<DayOfTimeBalanceListDto> days)
        {
            CheckUtils.EnsureNotNull(days);

            IList<CalculatedTimeAccountCorrectionsOfStaffDto> calculatedTimeAccountCorrections = new List<CalculatedTimeAccountCorrectionsOfStaffDto>();

            foreach (var daysPerOneStaffGroup in days.GroupBy(day => day.EvaluatedWorkingDay.StaffId))
            {
                var staffId = daysPerOneStaffGroup.Key;

                // Holiday corrections whose value is TimeSpan.Zero are left out like missing ones.
                var daysWithHolidayTimeAccountCorrection = daysPerOneStaffGroup.Where(day => day.HolidayTimeAccountCorrection != null && day.HolidayTimeAccountCorrection.Value != TimeSpan.Zero).ToList();
                var daysWithPremiumTimeAccountCorrections = daysPerOneStaffGroup.Where(day => day.PremiumTimeAccountCorrections != null && !day.PremiumTimeAccountCorrections.Empty()).ToList();

                if (!daysWithHolidayTimeAccountCorrection.Empty() || !daysWithPremiumTimeAccountCorrections.Empty())
                {
                    // The StaffDto objects inside carry only the Id, since the day data here
                    // provides nothing more about the person.
                    var calculatedTimeAccountCorrectionsOfStaff = new CalculatedTimeAccountCorrectionsOfStaffDto
                    {
                        StaffId = staffId,
                        HolidayTimeAccountCorrections = daysWithHolidayTimeAccountCorrection.Select(day => new HolidayTimeAccountCorrectionDto
                        {
                            Staff = new StaffDto
                            {
                                Id = staffId
                            },
                            WorkingDay = day.Date,
                            Value = day.HolidayTimeAccountCorrection.Value,
                            HolidayDefinitions = day.HolidayTimeAccountCorrection.HolidayDefinitions
                        }).ToList(),
                        PremiumTimeAccountCorrections = daysWithPremiumTimeAccountCorrections.SelectMany(day => day.PremiumTimeAccountCorrections,
                            (day, premiumTimeAccountCorrection) => new PremiumTimeAccountCorrectionDto
                            {
                                Staff = new StaffDto
                                {
                                    Id = staffId
                                },
                                WorkingDay = day.Date,
                                Value = premiumTimeAccountCorrection.Value,
                                PremiumDefinition = premiumTimeAccountCorrection.PremiumDefinition
                            }).ToList()
                    };

                    calculatedTimeAccountCorrections.Add(calculatedTimeAccountCorrectionsOfStaff);
                }
            }

            return calculatedTimeAccountCorrections;
        }

        /// <summary>
        /// Gathers the calculation months of the time balance list and time account selections;
        /// unselected ones are null and dropped, and months that compare equal are fetched once.
        /// Example: both selections on the same month cause one lookup instead of two.
        /// </summary>
        private async Task<IEnumerable<MonthDefinitionDto>> GetMonthDefinitionsAsync(StaffDataExportParametersDto parameters, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, staffIds);

            var allCalculationMonths = new[]
                {
                    parameters.Evaluations.TimeBalanceList?.CalculationMonth,
                    parameters.Evaluations.TimeAccountInformation?.CalculationMonth
                }
                .Where(calculationMonth => calculationMonth != null)
                .Distinct()
                .ToList();

            var allMonthDefinitions = new List<MonthDefinitionDto>();

            foreach (var calculationMonth in allCalculationMonths)
            {
                // The definitions for each month are appended to one flat list; consumers later
                // pick one by staff id and month.
                var monthDefinitions = await contractAnalysisCore.GetMonthDefinitionsAsDictionaryAsync(calculationMonth, staffIds, cancellationToken);
                allMonthDefinitions.AddRange(monthDefinitions.Values);
            }

            return allMonthDefinitions;
        }

        /// <summary>
        /// Builds each section on its own. A section that fails records its specific error type and
        /// stays null, and the PDF is still rendered with the remaining sections. Returns null only
        /// when rendering itself fails.
        /// </summary>
        private async Task<Stream> GenerateStaffInfoForSingleStaffAsync(StaffDto staff, StaffDataExportParametersDto parameters, StaffDataExportCalculationBaseDto calculationBase, ExportResult exportResult, ConfigurationForStaffInfoDocumentDto configurationForStaffInfoDocument, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(staff, parameters, calculationBase, exportResult, configurationForStaffInfoDocument);

            var selectionForTimeBalanceList = parameters.Evaluations.TimeBalanceList;

            TMWebExporter.Model.TimeBalanceList.TimeBalanceListDto timeBalanceListDto = null;
            // A null selection means the time balance list section was not requested for this run.
            if (selectionForTimeBalanceList != null)
            {
                try
                {
                    timeBalanceListDto = GenerateTimeBalanceListInformationForExtendedTimeBalanceList(staff.Id, calculationBase, selectionForTimeBalanceList);
                }
                catch (Exception e)
                {
                    logger.Error($"cannot get data for time balance list for staff with id {staff.Id}", e);
                    exportResult.AddErrorTypesForStaff(staff.Id, StaffInfoErrorType.GetDataForTimeBalanceListFailed);
                }
            }

            var selectionForTimeAccountInformation = parameters.Evaluations.TimeAccountInformation;

            TimeAccountInformationDto timeAccountInformationDto = null;
            if (selectionForTimeAccountInformation != null)
            {
                try
                {
                    // This is the only section that loads data per staff member instead of reading
                    // it from the calculation base.
                    timeAccountInformationDto = await GenerateTimeAccountInformationForExtendedTimeBalanceListAsync(staff.Id, calculationBase, selectionForTimeAccountInformation, cancellationToken);
                }
                catch (Exception e)
                {
                    logger.Error($"cannot get data for time account info for staff with id {staff.Id}", e);
                    exportResult.AddErrorTypesForStaff(staff.Id, StaffInfoErrorType.GetDataForTimeAccountInfoFailed);
                }
            }

            LeaveInformationDto leaveInformationDto = null;
            // Leave is gated by the ShouldGenerateLeaveInformation flag, while the two sections
            // above are gated by a null check of their selection.
            if (parameters.Evaluations.ShouldGenerateLeaveInformation)
            {
                try
                {
                    leaveInformationDto = GenerateLeaveInformationForExtendedTimeBalanceList(staff.Id, calculationBase, parameters.Evaluations.LeaveInformation);
                }
                catch (Exception e)
                {
                    logger.Error($"cannot get data for leave info for staff with id {staff.Id}", e);
                    exportResult.AddErrorTypesForStaff(staff.Id, StaffInfoErrorType.GetDataForLeaveInfoFailed);
                }
            }

            var configurationDto = GenerateStaffInfoExportConfigurationDto(configurationForStaffInfoDocument);

            // Narrows the combined corrections to this staff member; when no time balance list was
            // requested they are null and each kind becomes an empty sequence.
            var timeAccountCorrections = new TimeAccountCorrectionsDto
            {
                VariableTimeAccountCorrections = calculationBase.TimeAccountCorrections?.VariableTimeAccountCorrections?.Where(x => x.StaffId == staff.Id).ToList() ?? Enumerable.Empty<VariableTimeAccountCorrectionDto>(),
                FixedTimeAccountCorrections = calculationBase.TimeAccountCorrections?.FixedTimeAccountCorrections?.Where(x => x.StaffId == staff.Id).ToList() ?? Enumerable.Empty<FixedTimeAccountCorrectionDto>(),
                AutoVariableTimeAccountCorrections = calculationBase.TimeAccountCorrections?.AutoVariableTimeAccountCorrections?.Where(x => x.StaffId == staff.Id).ToList() ?? Enumerable.Empty<AutoVariableTimeAccountCorrectionDto>(),
                AutoFixedTimeAccountCorrections = calculationBase.TimeAccountCorrections?.AutoFixedTimeAccountCorrections?.Where(x => x.StaffId == staff.Id).ToList() ?? Enumerable.Empty<AutoFixedTimeAccountCorrectionDto>(),
                AutoIncludedOvertimeTimeAccountCorrections = calculationBase.TimeAccountCorrections?.AutoIncludedOvertimeTimeAccountCorrections?.Where(x => x.StaffId == staff.Id).ToList() ?? Enumerable.Empty<AutoIncludedOvertimeTimeAccountCorrectionDto>(),
            };
            // Staff without holiday or premium corrections have no entry in the calculation base,
            // so an empty entry with this staff member's id is used instead.
            var calculatedTimeAccountCorrections = calculationBase.CalculatedTimeAccountCorrections.FirstOrDefault(x => x.StaffId == staff.Id) ?? new CalculatedTimeAccountCorrectionsOfStaffDto
            {
                StaffId = staff.Id,
                HolidayTimeAccountCorrections = Enumerable.Empty<HolidayTimeAccountCorrectionDto>(),
                PremiumTimeAccountCorrections = Enumerable.Empty<PremiumTimeAccountCorrectionDto>()
            };

            try
            {
                // Rendering receives the shared definition lists unchanged; only the staff,
                // section and correction data are specific to this person.
                var stream = staffDataExporter.GenerateStaffInfoPdfFile(new StaffInfoExportSettingsDto
                {
                    Configuration = configurationDto,
                    Staff = ExportDtoConversionUtils.ToStaffInformationDto(staff),
                    TimeBalanceList = timeBalanceListDto,
                    TimeAccount = timeAccountInformationDto,
                    Leave = leaveInformationDto,
                    PremiumDefinitions = calculationBase.PremiumDefinitionsAsExportDtos,
                    AbsenceCauses = calculationBase.AbsenceCausesAsExportDtos,
                    TimeAccountCorrections = ExportDtoConversionUtils.ToTimeAccountCorrectionsDto(timeAccountCorrections, calculatedTimeAccountCorrections),
                    HolidayDefinitions = calculationBase.HolidayDefinitionsAsExportDtos
                });

                return stream;
            }
            catch (Exception e)
            {
                logger.Error($"cannot generate staff data export file for staff with {staff.Id}", e);

                // Maps known exporter failures to their own staff error types. Example: a
                // TimeBalanceListGenerationFailedException becomes
                // TimeBalanceListGenerationFailed; any other exception becomes InternalError.
                var staffInfoErrorType = e switch
                {
                    TimeBalanceListGenerationFailedException _ => StaffInfoErrorType.TimeBalanceListGenerationFailed,
                    TimeAccountOrLeaveInfoGenerationFailedException _ => StaffInfoErrorType.TimeAccountAndLeaveInfoGenerationFailed,
                    _ => StaffInfoErrorType.InternalError
                };

                exportResult.AddErrorTypesForStaff(staff.Id, staffInfoErrorType);

                // Null tells the caller to skip adding a file; the error has already been
                // recorded.
                return null;
            }
        }

        /// <summary>
        /// Copies the document configuration into the exporter's configuration type. A null
        /// PerBookedWorkingTime stays null, and null result columns become an empty sequence.
        /// </summary>
        private StaffInfoExportConfigurationDto GenerateStaffInfoExportConfigurationDto(ConfigurationForStaffInfoDocumentDto configurationForStaffInfoDocumentDto)
        {
            CheckUtils.EnsureNotNull(configurationForStaffInfoDocumentDto);

            var staffInfoExportConfigurationDto = new StaffInfoExportConfigurationDto
            {
                FontSizeOfTimeBalanceList = configurationForStaffInfoDocumentDto.FontSizeOfTimeBalanceList,
                FontSizeOutsideOfTimeBalanceList = configurationForStaffInfoDocumentDto.FontSizeOutsideOfTimeBalanceList,
                PerBookedWorkingTime = configurationForStaffInfoDocumentDto.PerBookedWorkingTime != null ? ExportDtoConversionUtils.ToInformationPerBookedWorkingTimeDto(configurationForStaffInfoDocumentDto.PerBookedWorkingTime) : null,
                OrientationOfPagesWithTimeBalanceList = ExportDtoConversionUtils.ToOrientationType(configurationForStaffInfoDocumentDto.OrientationOfPagesWithTimeBalanceList),
                OrientationOfPagesWithoutTimeBalanceList = ExportDtoConversionUtils.ToOrientationType(configurationForStaffInfoDocumentDto.OrientationOfPagesWithoutTimeBalanceList),
                IsShowingAbbreviationExplanation = configurationForStaffInfoDocumentDto.IsShowingAbbreviationExplanation,
                IsShowingDetailedTimeAccountCorrections = configurationForStaffInfoDocumentDto.IsShowingDetailedTimeAccountCorrections,
                WorkingDayEvaluationResultColumns = configurationForStaffInfoDocumentDto.WorkingDayEvaluationResultColumns?.Select(workingDayEvaluationResultColumn =>
                    ExportDtoConversionUtils.ToWorkingDayEvaluationResultColumnWithIndexDto(workingDayEvaluationResultColumn)).ToList() ?? Enumerable.Empty<TMWebExporter.Model.StaffInfo.Configuration.WorkingDayEvaluationResultColumnWithIndexDto>()
            };

            return staffInfoExportConfigurationDto;
        }

        private TMWebExporter.Model.TimeBalanceList.TimeBalanceListDto GenerateTimeBalanceListInformationForExtendedTimeBalanceList(long staffId, StaffDataExportCalculationBaseDto calculationBase, SelectCalculationMonthForEvaluationDto timeBalanceListParameters)
        {
            CheckUtils.EnsureNotNull(calculationBase, timeBalanceListParameters);

            // Single throws when the staff member has no list or more than one; the caller turns
            // this into GetDataForTimeBalanceListFailed.
            var timeBalanceListDto = calculationBase.TimeBalanceLists.Single(x => x.Staff.Id == staffId);

            return timeBalanceListDto.ToTimeBalanceListDto();
        }

        private async Task<TimeAccountInformationDto> GenerateTimeAccountInformationForExtendedTimeBalanceListAsync(long staffId, StaffDataExportCalculationBaseDto calculationBase, SelectCalculationMonthForEvaluationDto timeAccountInformationParameters, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(calculationBase, timeAccountInformationParameters);

            // Picks the definition by staff id and by the definition's own Equals against the
            // selected month; Single throws when there is no match or more than one, which the
            // caller records as GetDataForTimeAccountInfoFailed.
            var relevantMonthDefinition = calculationBase.MonthDefinitions.Single(monthDefinition => monthDefinition.StaffId == staffId && monthDefinition.Equals(timeAccountInformationParameters.CalculationMonth));

            // Balances are loaded for the date frame of that month definition.
            var timeBalanceForWorkingDays = await timeAccountBalanceCore.GetTimeBalanceForWorkingDaysAsync(staffId, relevantMonthDefinition.ToDateFrame(), cancellationToken);

            return ExportDtoConversionUtils.ToTimeAccountInformationDto(timeBalanceForWorkingDays, relevantMonthDefinition);
        }

        private LeaveInformationDto GenerateLeaveInformationForExtendedTimeBalanceList(long staffId, StaffDataExportCalculationBaseDto calculationBase, SelectYearForEvaluationDto leaveInformationParameters)
        {
            CheckUtils.EnsureNotNull(calculationBase, leaveInformationParameters);

            var year = leaveInformationParameters.Year;

            // Requires exactly one leave record for the staff member and year; otherwise Single
            // throws and the caller records GetDataForLeaveInfoFailed.
            var staffLeaveInformationWithTotalsDtoForMonth = calculationBase.StaffLeaveInformation.Single(x => x.StaffId == staffId && x.Year == year);

            var leaveInformationDto = ExportDtoConversionUtils.ToLeaveInformationDto(staffLeaveInformationWithTotalsDtoForMonth, year);

            return leaveInformationDto;
        }

        private async Task CreateUserDocumentAsync(StaffDataExportParametersDto parameters, ExportZipFileCreator exportZipFileCreator, string fileNameWithoutExtensionForMergedFileAndZipArchive, ExportResultDto exportResult, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters, exportZipFileCreator, fileNameWithoutExtensionForMergedFileAndZipArchive, exportResult);

            // Example: a base name "X" gives "X.zip", and if the run was not fully successful it
            // becomes the prefix resource, a space, then "X.zip".
            var originalName = fileNameWithoutExtensionForMergedFileAndZipArchive + ".zip";

            if (exportResult.Overall != OverallResultType.Successful)
            {
                originalName = Resources.PrefixForNotSuccessfulGeneration + " " + originalName;
            }

            // Stored under the initiator as creator with the creator's creation date and the saved
            // zip's length, so the zip must already have been saved.
            await userDocumentCore.CreateUserDocumentFromFileAsync(new UserDocumentDto
            {
                CreationDate = exportZipFileCreator.CreationDate,
                Creator = new TMWebModel.User.UserDto { Id = parameters.Initiator },
                OriginalName = originalName,
                FileSize = exportZipFileCreator.ZipFile.Length,
                Type = UserDocumentType.StaffDataExportZipFile
            }, exportZipFileCreator.ZipFile, false, cancellationToken);
        }

        /// <summary>
        /// Joins the resource text, the selection description and the creation date string, then
        /// replaces characters that are invalid in file names with spaces; for example, a slash in
        /// a group name becomes a space.
        /// </summary>
        private async Task<string> GetFileNameWithoutExtensionForMergedFileAndZipArchiveAsync(ExportZipFileCreator exportZipFileCreator, StaffSelection originalStaffSelection, ExportResultDto exportResult, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(exportZipFileCreator, originalStaffSelection, exportResult);

            var originalStaffSelectionAsString = await ConvertOriginalStaffSelectionToStringAsync(originalStaffSelection, cancellationToken);

            var fileName = Resources.StaffInfoFor + " " + originalStaffSelectionAsString + " - " + exportZipFileCreator.GetCreationDateAsString();

            var fileNameWithoutInvalidChars = FileUtils.ReplaceInvalidFileNameCharsOfFileName(fileName, ' ');

            return fileNameWithoutInvalidChars;
        }

        /// <summary>
        /// Turns the selection into readable text for the file name. Single and Group cast Id to
        /// long, while All does not use Id.
        /// </summary>
        private async Task<string> ConvertOriginalStaffSelectionToStringAsync(StaffSelection originalStaffSelection, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(originalStaffSelection);

            switch (originalStaffSelection.SelectionType)
            {
                case StaffSelectionType.All:
                    {
                        return Resources.OriginalStaffSelection_All;
                    }
                case StaffSelectionType.Single:
                    {
                        // Loads the staff member again only to obtain forename and surname.
                        var staffDto = await staffCore.GetStaffAsync((long)originalStaffSelection.Id, cancellationToken);

                        return staffDto.Forename + " " + staffDto.Surname;
                    }
                case StaffSelectionType.Group:
                    {
                        return staffGroupCoreBase.GetNameOfStaffGroup((long)originalStaffSelection.Id);
                    }
                default:
                    {
                        // An unknown selection type throws; the caller catches it and falls back
                        // to the fixed file name with an overall InternalError.
                        throw new NotSupportedException($"cannot convert {originalStaffSelection.SelectionType} to string");
                    }
            }
        }
    }
}
