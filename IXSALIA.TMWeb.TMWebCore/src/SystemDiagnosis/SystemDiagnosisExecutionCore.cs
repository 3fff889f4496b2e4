using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.SystemDiagnosis
{
    /// <summary>
    /// handles system diagnosis execution
    /// </summary>
    public class SystemDiagnosisExecutionCore : ISystemDiagnosisExecutionCore
    {
        // NOTE: this core is a separate core, because other core can not be referenced in dependency container because of circular references

        /// <summary>
        /// calculation core
        /// </summary>
        private readonly ISystemDiagnosisCalculationCore systemDiagnosisCalculationCore;

        /// <summary>
        /// execution core for plus 6 tests
        /// </summary>
        private readonly ISystemDiagnosisExecutionForPlus6Core systemDiagnosisExecutionForPlus6Core;

        /// <summary>
        /// a logger for the system diagnosis execution core
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<SystemDiagnosisExecutionCore>();

        /// <summary>
        /// initializes a new instance of the SystemDiagnosisExecutionCore class
        /// </summary>
        /// <param name="systemDiagnosisCalculationCore"></param>
        /// <param name="systemDiagnosisExecutionForPlus6Core"></param>
        public SystemDiagnosisExecutionCore(ISystemDiagnosisCalculationCore systemDiagnosisCalculationCore, ISystemDiagnosisExecutionForPlus6Core systemDiagnosisExecutionForPlus6Core)
        {
            this.systemDiagnosisCalculationCore = systemDiagnosisCalculationCore;
            this.systemDiagnosisExecutionForPlus6Core = systemDiagnosisExecutionForPlus6Core;
        }

        /// <summary>
        /// performs the system diagnosis
        /// </summary>
        /// <param name="runningSystemDiagnosisSettings"></param>
        /// <returns></returns>
        public async Task<SystemDiagnosisDto> Perform(RunningSystemDiagnosisSettingsDto runningSystemDiagnosisSettings, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckUtils.EnsureNotNull(runningSystemDiagnosisSettings);

            IList<CategoryResultsDto> categories = new List<CategoryResultsDto>();

            // The plus6 task is started before the try, but any exception, thrown synchronously
            // here aside, surfaces at the await below.
            Task<CategoryResultsDto> plus6ExecutionTask = this.systemDiagnosisExecutionForPlus6Core.ExecuteAsync(cancellationToken);

            // A failure in the plus6 check becomes an Error category instead of failing the whole
            // diagnosis, so the overall result is still calculated.
            try
            {
                CategoryResultsDto results = await plus6ExecutionTask;
                categories.Add(results);
            }
            catch (Exception ex)
            {
                logger.Error("could not execute system diagnosis for plus6", ex);
                
                // Only Type and Result are set; the error category carries no individual test
                // results.
                CategoryResultsDto errorCategoryResults = new CategoryResultsDto
                                                                 {
                                                                       Type = CategoryType.Plus6Sync,
                                                                       Result = CategoryResultType.InternalError
                                                                 };

                categories.Add(errorCategoryResults);
            }

            return new SystemDiagnosisDto
                       {
                           Creation = runningSystemDiagnosisSettings.Creation,
                           UserId = runningSystemDiagnosisSettings.UserId,
                           Categories = categories,
                           Completion = DateTime.Now,
                           Result = systemDiagnosisCalculationCore.CalculateSystemDiagnosisTestResult(categories)
                       };
        }
    }
}
