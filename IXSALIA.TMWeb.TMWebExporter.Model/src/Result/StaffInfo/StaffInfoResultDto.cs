/*
 * Per-staff export outcome: which staff member, whether it succeeded, and optional lists of error
 * types and validity details belonging to that result.
 */
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebExporter.Model.Common;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Result.StaffInfo
{
    public class StaffInfoResultDto
    {
        public StaffInfoResultDto()
        {
        }

        public StaffInformationDto? Staff { get; set; }

        public bool WasSuccessful { get; set; }

        public IEnumerable<StaffInfoErrorType>? ErrorTypes { get; set; }

        public IEnumerable<StaffInfoValidityDetailType>? ValidityDetails { get; set; }
    }
}
