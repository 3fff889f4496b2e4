/*
 * Runs the plus6 sync diagnosis category and packs its precondition, five test case results and an
 * overall result into a CategoryResultsDto. ExecuteAsync goes through stages. It checks that plus6
 * sync is enabled, then that a sync service is connected. Only then does it query the connected
 * services' statuses, fold each per-service verdict into one result through the calculation core,
 * and start a full sync. Any test case whose stage is not reached stays NotExecuted. The three
 * dependencies are set in the constructor and only read afterwards.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.Plus6Utils;
using IXSALIA.TMWeb.Plus6Utils.SyncManager;
using IXSALIA.TMWeb.Plus6Utils.SyncVersion;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.SystemDiagnosis
{
    /// <summary>
    /// executes the system diagnosis tests of the plus6 sync category
    /// </summary>
    public class SystemDiagnosisExecutionForPlus6Core : ISystemDiagnosisExecutionForPlus6Core
    {
        /// <summary>
        /// a logger for the system diagnosis execution core for plus6
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<SystemDiagnosisExecutionForPlus6Core>();

        /// <summary>
        /// Tells whether sync is enabled and whether any service is connected, and starts the full
        /// sync.
        /// </summary>
        private readonly IPlus6SyncManager plus6SyncManager;

        /// <summary>
        /// Supplies the status of each connected sync service.
        /// </summary>
        private readonly IPlus6SyncServiceConnectionHandler plus6SyncServiceConnectionHandler;

        /// <summary>
        /// Folds several results into one, both per test and for the whole category.
        /// </summary>
        private readonly ISystemDiagnosisCalculationCore systemDiagnosisCalculationCore;

        /// <summary>
        /// initializes a new instance of the SystemDiagnosisExecutionForPlus6Core class
        /// </summary>
        public SystemDiagnosisExecutionForPlus6Core(IPlus6SyncManager plus6SyncManager, IPlus6SyncServiceConnectionHandler plus6SyncServiceConnectionHandler,
            ISystemDiagnosisCalculationCore systemDiagnosisCalculationCore)
        {
            this.plus6SyncManager = plus6SyncManager;
            this.plus6SyncServiceConnectionHandler = plus6SyncServiceConnectionHandler;
            this.systemDiagnosisCalculationCore = systemDiagnosisCalculationCore;
        }

        /// <summary>
        /// Without enabled plus6 sync no test is executed; without a connected sync service only the
        /// connection test is executed. A test over several sync services takes the most significant
        /// result of all services.
        /// </summary>
        public async Task<CategoryResultsDto> ExecuteAsync(CancellationToken cancellationToken = default)
        {
            // This is the only precondition. When it is unfulfilled, every test case below is left
            // as NotExecuted.
            var preconditions = new List<CategoryPreconditionDto>
            {
                new CategoryPreconditionDto
                {
                    Type = CategoryPreconditionType.Plus6SyncEnabled,
                    IsFulfilled = plus6SyncManager.IsPlus6SyncEnabled()
                }
            };

            // Every test case starts as NotExecuted, so a test skipped by the checks below is
            // still listed with that result.
            var isAtLeastOneServiceConnected = new TestCaseResultDto(TestCaseType.Plus6Sync_IsAtLeastOneServiceConnected) { Result = TestResultType.NotExecuted };
            var areAllConnectedServicesResponding = new TestCaseResultDto(TestCaseType.Plus6Sync_AreAllConnectedServicesResponding) { Result = TestResultType.NotExecuted };
            var areAllConnectedServicesAbleToAccessPlus6Database = new TestCaseResultDto(TestCaseType.Plus6Sync_AreAllConnectedServicesAbleToAccessPlus6Database) { Result = TestResultType.NotExecuted };
            var canFullSyncBePerformedSuccessfully = new TestCaseResultDto(TestCaseType.Plus6Sync_CanFullSyncBePerformedSuccessfully) { Result = TestResultType.NotExecuted };
            var versionsOfTmWebAndSyncServiceAreCompatible = new TestCaseResultDto(TestCaseType.Plus6Sync_VersionsOfTmWebAndSyncServiceAreCompatible) { Result = TestResultType.NotExecuted };

            if (preconditions.All(precondition => precondition.IsFulfilled))
            {
                // This connection test runs whenever sync is enabled. The remaining tests depend
                // on its outcome.
                bool isAnySyncServiceConnected = plus6SyncManager.IsAnySyncServiceConnected();
                isAtLeastOneServiceConnected.Result = isAnySyncServiceConnected ? TestResultType.Successful : TestResultType.Failed;

                if (isAnySyncServiceConnected)
                {
                    // The statuses are copied into one list once, so the three calculations below
                    // all read the same snapshot.
                    var statuses = (await plus6SyncServiceConnectionHandler.GetStatusOfConnectedSyncServicesAsync(cancellationToken)).ToList();

                    areAllConnectedServicesResponding.Result = CalculateResultOfAllServices(statuses,
                        status => status.IsResponding ? TestResultType.Successful : TestResultType.Failed);

                    // A service that does not respond contributes NotExecuted instead of Failed,
                    // since its database access could not be checked. For example, one responding
                    // service with access plus one silent service give the list [Successful,
                    // NotExecuted], and the calculation core picks the result for the test.
                    areAllConnectedServicesAbleToAccessPlus6Database.Result = CalculateResultOfAllServices(statuses,
                        status => !status.IsResponding ? TestResultType.NotExecuted
                            : status.IsAbleToAccessPlus6Database ? TestResultType.Successful : TestResultType.Failed);

                    // Silent services are likewise NotExecuted here. Each responding service is
                    // rated by its reported version.
                    versionsOfTmWebAndSyncServiceAreCompatible.Result = CalculateResultOfAllServices(statuses,
                        status => !status.IsResponding ? TestResultType.NotExecuted : GetVersionCompatibilityResult(status.SyncServiceVersion));

                    // The full sync starts as long as one service is connected, even when the
                    // checks above failed.
                    canFullSyncBePerformedSuccessfully.Result = await PerformFullSyncAsync(cancellationToken);
                }
            }

            // The order of this list sets the reported order of the test cases, which differs from
            // the order in which they run.
            var testCases = new List<TestCaseResultDto>
            {
                isAtLeastOneServiceConnected,
                areAllConnectedServicesResponding,
                areAllConnectedServicesAbleToAccessPlus6Database,
                canFullSyncBePerformedSuccessfully,
                versionsOfTmWebAndSyncServiceAreCompatible
            };

            return new CategoryResultsDto
            {
                Type = CategoryType.Plus6Sync,
                Preconditions = preconditions,
                TestCases = testCases,
                Result = systemDiagnosisCalculationCore.CalculateCategoryTestResult(preconditions, testCases)
            };
        }

        /// <summary>
        /// Maps each service status to a result and lets the calculation core choose the most
        /// significant one. With no statuses, the core receives an empty list.
        /// </summary>
        private TestResultType CalculateResultOfAllServices(IEnumerable<Plus6SyncServiceStatusDto> statuses, Func<Plus6SyncServiceStatusDto, TestResultType> calculateResultOfService)
        {
            return systemDiagnosisCalculationCore.CalculateMostSignificantTestResult(statuses.Select(calculateResultOfService).ToList());
        }

        /// <summary>
        /// FullyCompatible maps to Successful and MinorCompatible to Warning. Every other
        /// compatibility value maps to Failed.
        /// </summary>
        private static TestResultType GetVersionCompatibilityResult(Version syncServiceVersion)
        {
            switch (Plus6SyncVersionUtils.GetCompatibilityWithRemoteStation(syncServiceVersion))
            {
                case Plus6SyncServiceCompatibilityType.FullyCompatible:
                    return TestResultType.Successful;
                case Plus6SyncServiceCompatibilityType.MinorCompatible:
                    return TestResultType.Warning;
                default:
                    return TestResultType.Failed;
            }
        }

        /// <summary>
        /// Any exception thrown by the full sync, cancellation included, is logged as a warning and
        /// turned into Failed. It is not passed on, so ExecuteAsync still returns its category
        /// result.
        /// </summary>
        private async Task<TestResultType> PerformFullSyncAsync(CancellationToken cancellationToken)
        {
            try
            {
                await plus6SyncManager.InitiateFullSyncAsync(cancellationToken);
                return TestResultType.Successful;
            }
            catch (Exception exception)
            {
                logger.Warn("full sync with plus6 sync services failed during system diagnosis", exception);
                return TestResultType.Failed;
            }
        }
    }
}
