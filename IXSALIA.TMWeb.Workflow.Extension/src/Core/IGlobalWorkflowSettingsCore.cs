/*
 * Contract for reading and replacing the global workflow settings. The leave and overtime
 * compensation cores read their default absence causes through GetAsync.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.Workflow;
using IXSALIA.TMWeb.Workflow.Extension.Model.Settings;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.Workflow.Extension.Core
{
    public interface IGlobalWorkflowSettingsCore : IGlobalWorkflowSettingsCoreBase
    {
        Task<GlobalWorkflowSettingsDto> GetAsync(CancellationToken cancellationToken = default);

        Task<GlobalWorkflowSettingsDto> SetAsync(GlobalWorkflowSettingsDto settingsToSet, CancellationToken cancellationToken = default);
    }
}
