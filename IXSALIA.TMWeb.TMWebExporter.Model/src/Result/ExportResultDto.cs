/*
 * Outcome of an export: the overall result, overall error types and per-staff results. Both
 * collections are nullable and may be absent.
 */
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebExporter.Model.Result.StaffInfo;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Result
{
    public class ExportResultDto
    {
        public ExportResultDto()
        {
        }

        public OverallResultType Overall { get; set; }

        public IEnumerable<OverallErrorType>? ErrorTypes { get; set; }

        public IEnumerable<StaffInfoResultDto>? StaffInfo { get; set; }
    }
}
