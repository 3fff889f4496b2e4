/*
 * Staff leave info export parameters: the Eq3Year to report, which is a non-nullable value here,
 * plus ids of custom staff master data definitions to include.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.StaffLeaveInfo
{
    public class StaffLeaveInfoExportParametersDto
        : BaseEvaluationExportParametersDto
    {
        public Eq3Year Year
        {
            get;
            set;
        }

        public IEnumerable<long> IncludingCustomStaffMasterDataDefinitionIds
        {
            get;
            set;
        }
    }
}
