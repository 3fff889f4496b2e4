/*
 * Reads and sets the configured payroll system at api/payroll-system-export/configuration/system,
 * with a separate feature check for each direction. Values are converted by the enum mapping
 * class: Web API to model on the way in, model to Web API on the way out. A null value means no
 * payroll system is configured and passes through unchanged in both directions. The PUT writes the
 * value and then reads it back, so its response shows what the core actually stored rather than
 * echoing the request.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.Controller;

[RoutePrefix("api/payroll-system-export/configuration")]
[Authorize]
public class PayrollSystemConfigurationController : TMWebBaseController
{
    private readonly IPayrollSystemConfigurationCore payrollSystemConfigurationCore;

    public PayrollSystemConfigurationController(IPayrollSystemConfigurationCore payrollSystemConfigurationCore)
    {
        this.payrollSystemConfigurationCore = payrollSystemConfigurationCore;
    }

    [HttpGet]
    [Route("system")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemConfigurationRead)]
    public async Task<PayrollSystemTypeWebApi?> GetConfiguredPayrollSystemAsync(CancellationToken cancellationToken = default)
    {
        PayrollSystemType? payrollSystemType = await payrollSystemConfigurationCore.GetConfiguredPayrollSystemAsync(cancellationToken);

        // No configured system gives a null response, not an exception.
        if (payrollSystemType is null)
        {
            return null;
        }

        return PayrollSystemExportDistributionModuleEnumMapping.ConvertPayrollSystemType((PayrollSystemType)payrollSystemType!);
    }

    [HttpPut]
    [Route("system")]
    [VerifyFeature(FeatureTypeWebApi.ExportPayrollSystemConfigurationEdit)]
    public async Task<PayrollSystemTypeWebApi?> EditConfiguredPayrollSystem(OptionalValueBindingModel<PayrollSystemTypeWebApi?> valueToSet, CancellationToken cancellationToken = default)
    {
        // The wrapper itself must be present. Its Value may be null, which passes null on to the
        // core.
        CheckUtilsForAspNet.EnsureNotNull(valueToSet);

        // Example: Value null gives newPayrollSystem null. Otherwise the Web API enum is mapped to
        // the model enum.
        PayrollSystemType? newPayrollSystem = valueToSet.Value is null ? null : PayrollSystemExportDistributionModuleEnumMapping.ConvertPayrollSystemTypeWebApi((PayrollSystemTypeWebApi)valueToSet.Value!);
        await payrollSystemConfigurationCore.SetConfiguredPayrollSystemAsync(newPayrollSystem, cancellationToken);

        // This reads back after the write, so the caller sees the stored state.
        PayrollSystemType? setPayrollSystem = await payrollSystemConfigurationCore.GetConfiguredPayrollSystemAsync(cancellationToken);

        if (setPayrollSystem is null)
        {
            return null;
        }

        return PayrollSystemExportDistributionModuleEnumMapping.ConvertPayrollSystemType((PayrollSystemType)setPayrollSystem!);
    }
}
