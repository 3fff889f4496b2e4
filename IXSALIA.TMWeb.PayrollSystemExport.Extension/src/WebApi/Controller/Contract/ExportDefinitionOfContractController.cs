namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Contract
{
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web.Http;

    using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core;
    using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Contract;
    using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Contract;
    using IXSALIA.TMWeb.TMWebApi.Authorization;
    using IXSALIA.TMWeb.TMWebApi.Features;
    using IXSALIA.TMWeb.TMWebApi.Utils;

    /// <summary>
    /// This class represents the web api controller to interact with export definitions for a specific contract.
    /// </summary>
    [Authorize]
    [RoutePrefix("api/contract/{id}/export-definition")]
    public class ExportDefinitionOfContractController : GetUserAndConfiguredPayrollSystemController
    {
        /// <summary>
        /// This core needs the configured payroll system on every call, which the base controller
        /// supplies.
        /// </summary>
        private readonly IExportDefinitionsOfContractCore exportDefinitionsForContractCore;

        /// <summary>
        /// Creates a new instance of the <see cref="ExportDefinitionOfContractController"/> class.
        /// </summary>
        /// <param name="exportDefinitionsForContractCore">The <see cref="IExportDefinitionsOfContractCore"/> object.</param>
        /// <param name="payrollSystemConfigurationCore">The <see cref="PayrollSystemConfigurationCore"/> object.</param>
        public ExportDefinitionOfContractController(IExportDefinitionsOfContractCore exportDefinitionsForContractCore, PayrollSystemConfigurationCore payrollSystemConfigurationCore)
            : base(payrollSystemConfigurationCore)
        {
            this.exportDefinitionsForContractCore = exportDefinitionsForContractCore;
        }

        /// <summary>
        /// Returns an export definition that is assigned to the contract with <paramref name="contractId"/> as id.
        /// </summary>
        /// <param name="contractId">The contract id.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>An async task that represents the export definition of the contract with relevance value.</returns>
        [HttpGet]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.ViewExportDefinitionOfContract)]
        public async Task<GetExportDefinitionOfContractWithRelevanceBindingModel> GetExportDefinitionOfContractAsync([FromUri(Name = "id")] long contractId, CancellationToken cancellationToken = default)
        {
            // The configured payroll system is resolved first because the contract's export
            // settings are read for that system. The cancellation token only covers this lookup;
            // the core call after it takes none.
            var payrollSystem = await this.GetConfiguredPayrollSystemAsync(cancellationToken);

            return new GetExportDefinitionOfContractWithRelevanceBindingModel(this.exportDefinitionsForContractCore.GetExportSettingsOfContract(contractId, payrollSystem));
        }

        /// <summary>
        ///  Sets an export definition to be assigned to the contract with <paramref name="contractId"/> as id.
        /// </summary>
        /// <param name="contractId">The contract id.</param>
        /// <param name="setExportDefinitionOfContractBindingModel">The export definition to set.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Empty async task.</returns>
        [HttpPut]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.EditExportDefinitionOfContract)]
        public async Task SetExportDefinitionOfContractAsync([FromUri(Name = "id")] long contractId, [FromBody] SetExportDefinitionOfContractBindingModel setExportDefinitionOfContractBindingModel, CancellationToken cancellationToken = default)
        {
            // The payroll system is resolved before writing, so the assignment is stored against
            // the currently configured system.
            var payrollSystem = await this.GetConfiguredPayrollSystemAsync(cancellationToken);

            // The binding model is converted without a prior null check, and the core call is
            // synchronous.
            this.exportDefinitionsForContractCore.SetExportDefinitionOfContract(contractId, payrollSystem, setExportDefinitionOfContractBindingModel.ToSetExportDefinitionOfContractDto());
        }
    }
}
