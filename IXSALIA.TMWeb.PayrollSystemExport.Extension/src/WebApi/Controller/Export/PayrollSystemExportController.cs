/*
 * Exposes HTTP endpoints for starting, cancelling and checking a payroll system export, and each
 * endpoint delegates to one injected export executor. The three perform routes differ only in body
 * type: each rejects a missing body, then funnels into StartExportAsync. That method resolves the
 * calling user and the configured payroll system through the base class, converts the body into
 * start parameters and hands them to the executor. Cancel and get-overview call the executor
 * directly, while get-last-export first looks up the configured system to ask for that system's
 * last result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Result;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;


namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Export
{
    [Authorize]
    [RoutePrefix("api/payroll-systems/export")]
    public class PayrollSystemExportController : GetUserAndConfiguredPayrollSystemController
    {
        /// <summary>
        /// Every endpoint here goes through this executor, whether it starts, cancels or reads the
        /// state of an export.
        /// </summary>
        private readonly IPayrollSystemExportExecutor payrollSystemExportExecutor;

        public PayrollSystemExportController(
            IPayrollSystemConfigurationCore payrollSystemConfigurationCore,
            IPayrollSystemExportExecutor payrollSystemExportExecutor)
            : base(payrollSystemConfigurationCore)
        {
            this.payrollSystemExportExecutor = payrollSystemExportExecutor;
        }

        [HttpPost]
        [Route("cancel")]
        [VerifyFeature(FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport)]
        public void CancelExportTask()
        {
            // No run, user or payroll system is passed, so what gets cancelled is decided by the
            // executor alone.
            payrollSystemExportExecutor.Cancel();
        }

        [HttpPost]
        [Route("get-overview")]
        [VerifyFeature(FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport)]
        public ExportOverviewBindingModel GetExportOverview()
        {
            var overviewDto = payrollSystemExportExecutor.GetOverview();

            var bindingModel = new ExportOverviewBindingModel(overviewDto);
            return bindingModel;
        }

        [HttpPost]
        [Route("perform-for-all-staff")]
        [VerifyFeature(FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport)]
        public async Task PerformExport([FromBody] [AccessResource] PerformExportForAllStaffBindingModel parameters, CancellationToken cancellationToken = default)
        {
            // A missing body is rejected here with the ASP.NET check helper before any lookup
            // happens; StartExportAsync checks it again with the general helper.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            await StartExportAsync(parameters, cancellationToken);
        }

        [HttpPost]
        [Route("perform-for-single-staff")]
        [VerifyFeature(FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport)]
        public async Task PerformExport([FromBody] [AccessResource] PerformExportForSingleStaffBindingModel parameters, CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            await StartExportAsync(parameters, cancellationToken);
        }

        [HttpPost]
        [Route("perform-for-staff-of-staff-group")]
        [VerifyFeature(FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport)]
        public async Task PerformExport([FromBody] [AccessResource] PerformExportForStaffOfStaffGroupBindingModel parameters, CancellationToken cancellationToken = default)
        {
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            await StartExportAsync(parameters, cancellationToken);
        }

        [HttpPost]
        [Route("get-last-export")]
        [VerifyFeature(FeatureTypeWebApi.MainGui_Administration_PayrollSystemExport)]
        public async Task<ResultBindingModel<ExportResultBindingModel>> GetLastExportResultAsync(CancellationToken cancellationToken = default)
        {
            // The configured system is resolved per request, so the result returned is the last
            // export recorded for that system.
            var configuredPayrollSystem = await GetConfiguredPayrollSystemAsync(cancellationToken);

            var exportResultDto = payrollSystemExportExecutor.GetResultOfLastExport(configuredPayrollSystem);

            // When the executor has no result, the wrapper carries null rather than the request
            // failing, so clients must test the wrapped value.
            var wrappedExportResult = new ResultBindingModel<ExportResultBindingModel>(exportResultDto != null ? new ExportResultBindingModel(exportResultDto) : null);
            return wrappedExportResult;
        }

        /// <summary>
        /// The shared base type lets each perform route's body build its own start parameters
        /// through ToExportStartParametersDto, so one method serves all three routes.
        /// </summary>
        private async Task StartExportAsync(PerformExportBaseBindingModel parameters, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(parameters);

            var userId = GetUserId();

            // The cancellation token reaches only this lookup; StartExecution below receives none,
            // so cancelling the request can interrupt the lookup but is not handed on to the
            // export.
            var configuredPayrollSystem = await GetConfiguredPayrollSystemAsync(cancellationToken);
            var exportStartParameters = parameters.ToExportStartParametersDto(configuredPayrollSystem);

            // Its return is not awaited, so the request completes as soon as this call returns.
            payrollSystemExportExecutor.StartExecution(exportStartParameters, userId);
        }
    }
}
