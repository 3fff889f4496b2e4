/*
 * Serves the staff info document configuration by reading and saving it through a data accessor,
 * checking it with the staff data exporter before saving. When nothing is stored, a generated
 * default is returned instead, and that default is not saved here. The exporter also counts the
 * possible working-day evaluation results for given document settings. Available result columns
 * combine the common column types with extra columns supplied by each injected distribution
 * module.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Export.StaffData;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.DatabaseAccessor.Export.StaffData;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebModel.StaffDataExport;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.StaffData;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export.StaffData.Configuration
{
    public partial class StaffInfoDocumentConfigurationCore : IStaffInfoDocumentConfigurationCore
    {
        /// <summary>
        /// Reads and writes the stored configuration; it is the only persistence this class
        /// touches.
        /// </summary>
        private readonly IStaffInfoDocumentConfigurationDataAccessor configurationDataAccessor;

        /// <summary>
        /// Used both to validate configurations before saving and to count working-day evaluation
        /// results.
        /// </summary>
        private readonly IStaffDataExporter staffDataExporter;

        /// <summary>
        /// Each module adds its own result columns, and the order of this sequence decides the
        /// order in which they are appended.
        /// </summary>
        private readonly IEnumerable<IStaffInfoDocumentConfigurationCoreForDistributionModule>
            staffInfoDocumentConfigurationCoreForDistributionModules;

        public StaffInfoDocumentConfigurationCore(IStaffInfoDocumentConfigurationDataAccessor configurationDataAccessor,
            IStaffDataExporter staffDataExporter,
            IStaffInfoDocumentConfigurationCoreForDistributionModule[]
                staffInfoDocumentConfigurationCoreForDistributionModules)
        {
            this.configurationDataAccessor = configurationDataAccessor;
            this.staffDataExporter = staffDataExporter;
            this.staffInfoDocumentConfigurationCoreForDistributionModules =
                staffInfoDocumentConfigurationCoreForDistributionModules;
        }

        /// <summary>
        /// A null from the accessor means nothing is stored, so the caller gets a default instead
        /// of null.
        /// </summary>
        public ConfigurationForStaffInfoDocumentDto GetConfigurationForStaffInfoDocument()
        {
            var configuration = configurationDataAccessor.GetConfigurationForStaffInfoDocument();

            if (configuration == null)
            {
                configuration = GenerateDefaultConfigurationForStaffInfoDocumentDto();
            }

            return configuration;
        }

        public ConfigurationForStaffInfoDocumentDto SetConfigurationForStaffInfoDocument(ConfigurationForStaffInfoDocumentDto configuration)
        {
            // Validation runs before persisting and is given the exporter, so an invalid
            // configuration never reaches the data accessor. A null configuration is not
            // validated; the accessor deletes the stored one.
            if (configuration != null)
                ConfigurationForStaffInfoDocumentValidation.Check(configuration, staffDataExporter);

            return configurationDataAccessor.SetConfigurationForStaffInfoDocument(configuration);
        }

        /// <summary>
        /// The settings are converted to the exporter's own settings type, and the count comes
        /// entirely from the exporter.
        /// </summary>
        public int GetAmountOfPossibleWorkingDayEvaluationResults(
            DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto documentSettings)
        {
            CheckUtils.EnsureNotNull(documentSettings);

            var documentSettingsForGetting =
                ExportDtoConversionUtils.ToDocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto(
                    documentSettings);
            return staffDataExporter.GetAmountOfPossibleWorkingDayEvaluationResults(documentSettingsForGetting);
        }

        /// <summary>
        /// Modules are awaited one after another with the same token, so a cancellation or
        /// exception in any module fails the whole call and returns no partial list.
        /// </summary>
        public async Task<IEnumerable<WorkingDayEvaluationResultColumnDto>>
            GetAvailableWorkingDayEvaluationResultColumnsAsync(CancellationToken cancellationToken = default)
        {
            IList<WorkingDayEvaluationResultColumnDto> result =
                new List<WorkingDayEvaluationResultColumnDto>();

            // Every column type is offered except DailyShiftScheduleInfo and PremiumDefinition,
            // which are left out of the common list; module-specific columns are appended after
            // the common ones.
            var commonAvailableColumns =
                EnumUtils.GetValues<WorkingDayEvaluationResultColumnType>()
                    .Except(new[]
                        { WorkingDayEvaluationResultColumnType.DailyShiftScheduleInfo, WorkingDayEvaluationResultColumnType.PremiumDefinition })
                    .Select(columnType => new WorkingDayEvaluationResultColumnDto
                    {
                        Type = columnType
                    });

            // The LINQ query is lazy and is enumerated here, once. With N column types defined,
            // this adds N minus 2 entries.
            result.AddRange(commonAvailableColumns);

            foreach (var staffInfoDocumentConfigurationCoreForDistributionModule in
                     staffInfoDocumentConfigurationCoreForDistributionModules)
            {
                var additionalAvailableColumns =
                    await
                        staffInfoDocumentConfigurationCoreForDistributionModule
                            .GetAdditionalAvailableWorkingDayEvaluationResultColumnsAsync(cancellationToken);

                // Columns are appended without removing duplicates, so a column type a module
                // returns again appears twice.
                result.AddRange(additionalAvailableColumns);
            }

            return result;
        }
    }
}
