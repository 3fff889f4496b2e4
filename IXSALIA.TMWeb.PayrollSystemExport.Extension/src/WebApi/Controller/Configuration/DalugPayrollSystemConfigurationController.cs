namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller.Configuration
{
    using System.Web.Http;

    using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Configuration;
    using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration.Dalug;
    using IXSALIA.TMWeb.TMWebApi.Authorization;
    using IXSALIA.TMWeb.TMWebApi.Controllers;
    using IXSALIA.TMWeb.TMWebApi.Features;
    using IXSALIA.TMWeb.TMWebApi.Utils;

    /// <summary>
    /// This class represents the web api controller to interact with the Dalug payroll system configuration.
    /// </summary>
    [Authorize]
    [RoutePrefix("api/payroll-systems/dalug/configuration")]
    public class DalugPayrollSystemConfigurationController : TMWebBaseController
    {
        private readonly IDalugConfigurationCore dalugConfigurationCore;

        /// <summary>
        /// Creates a new instance of the <see cref="DalugPayrollSystemConfigurationController"/> class.
        /// </summary>
        /// <param name="dalugConfigurationCore">The <see cref="IDalugConfigurationCore"/> object.</param>
        public DalugPayrollSystemConfigurationController(IDalugConfigurationCore dalugConfigurationCore)
        {
            this.dalugConfigurationCore = dalugConfigurationCore;
        }

        /// <summary>
        /// Returns the configuration of Dalug payroll system.
        /// </summary>
        /// <returns>Configuration of Dalug payroll system.</returns>
        [HttpGet]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.GetDalugConfiguration)]
        public GetDalugConfigurationBindingModel GetDalugConfiguration()
        {
            // The core may return null, so its result is checked before a binding model is built
            // from it.
            var configuration = dalugConfigurationCore.GetConfiguration();

            if (configuration != null)
            {
                return new GetDalugConfigurationBindingModel(configuration);
            }

            // When the core has no configuration, the action returns null instead of an empty
            // binding model.
            return null;
        }

        /// <summary>
        /// Sets the configuration of Dalug payroll system.
        /// </summary>
        /// <param name="setDalugConfigurationBindingModel">The configuration of Dalug payroll system.</param>
        /// <returns>The saved configuration of Dalug payroll system.</returns>
        [HttpPut]
        [Route("")]
        [VerifyFeature(FeatureTypeWebApi.SetDalugConfiguration)]
        public GetDalugConfigurationBindingModel SetConfiguration([FromBody] SetDalugConfigurationBindingModel setDalugConfigurationBindingModel)
        {
            // The returned model is built from the configuration the core hands back after saving,
            // not from the request body.
            return new GetDalugConfigurationBindingModel(this.dalugConfigurationCore.SetConfiguration(setDalugConfigurationBindingModel.ToDalugConfigurationDto()));
        }
    }
}
