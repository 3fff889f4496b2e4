using System.Collections.Generic;

using System.Threading;

using System.Threading.Tasks;

using IXSALIA.TMWeb.TMWebCoreInterfaces.Export.StaffData;

using IXSALIA.TMWeb.TMWebModel.StaffDataExport;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
    public class StaffInfoDocumentConfigurationCoreForShiftDistributionModule : IStaffInfoDocumentConfigurationCoreForDistributionModule
    {
        public StaffInfoDocumentConfigurationCoreForShiftDistributionModule()
        { }

        public async Task<IEnumerable<WorkingDayEvaluationResultColumnDto>> GetAdditionalAvailableWorkingDayEvaluationResultColumnsAsync(CancellationToken cancellationToken = default)
        {
            // Completes synchronously; the await only satisfies the async signature.
            await Task.CompletedTask;

            // Returns a new single-entry list on every call, so a caller may change it without
            // affecting later calls; the only column added is the daily shift schedule info.
            return new List<WorkingDayEvaluationResultColumnDto>() { new WorkingDayEvaluationResultColumnDto { Type = WorkingDayEvaluationResultColumnType.DailyShiftScheduleInfo } };
        }
    }
}
