/*
 * Lists the export definitions that belong to the currently configured payroll system for an
 * authenticated user who holds the view feature. The controller first resolves the configured
 * system through the base controller's lookup. It then asks the export definition core for that
 * system's definitions and wraps each one in a binding model for the response.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.ExportDefinition
{
    [Authorize]
    [RoutePrefix("api/export-definitions")]
    public class ExportDefinitionController : GetUserAndConfiguredPayrollSystemController
    {
        private readonly IExportDefinitionCore exportDefinitionCore;

        public ExportDefinitionController(IExportDefinitionCore exportDefinitionCore, IPayrollSystemConfigurationCore payrollSystemConfigurationCore)
            : base(payrollSystemConfigurationCore)
        {
            this.exportDefinitionCore = exportDefinitionCore;
        }

        [HttpPost]
        [Route("get-accessable-export-definitions")]
        [VerifyFeature(FeatureTypeWebApi.ExportDefinition_V)]
        public async Task<IEnumerable<GetExportDefinitionBindingModel>> GetAccessableExportDefinitionsAsync(CancellationToken cancellationToken = default)
        {
            // The configured system is awaited first because it is the only filter passed to the
            // core, and the cancellation token reaches this lookup only.
            PayrollSystemType payrollSystemType =
                await GetConfiguredPayrollSystemAsync(cancellationToken);

            // Select is deferred and nothing materializes it here, so the core's sequence is
            // projected item by item when the response is serialized rather than inside this
            // method.
            return exportDefinitionCore.GetExportDefinitionsForPayrollSystem(payrollSystemType)
                .Select(delegate (GetCommonExportDefinitionDto exportDefinition)
                {
                    return new GetExportDefinitionBindingModel(exportDefinition);
                });
        }
    }
}
