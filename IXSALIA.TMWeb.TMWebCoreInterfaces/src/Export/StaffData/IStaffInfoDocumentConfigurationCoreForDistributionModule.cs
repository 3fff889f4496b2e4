/*
 * Offers one asynchronous query that yields additional working-day evaluation result columns for
 * staff info document configuration in a distribution module.
 */
using IXSALIA.TMWeb.TMWebModel.StaffDataExport;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Export.StaffData
{
    public interface IStaffInfoDocumentConfigurationCoreForDistributionModule
    {
        Task<IEnumerable<WorkingDayEvaluationResultColumnDto>> GetAdditionalAvailableWorkingDayEvaluationResultColumnsAsync(CancellationToken cancellationToken = default);
    }
}
