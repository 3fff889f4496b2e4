/*
 * Top-level request for a staff data export: the initiating id, which evaluations to build and how
 * results are delivered. The Evaluations object's ShouldGenerate flags derive what is generated.
 */
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;

using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Evaluation;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport
{
    public class StaffDataExportParametersDto
    {
        public long Initiator
        {
            get;
            set;
        }

        public SelectedEvaluationsOfStaffDataExportDto Evaluations
        {
            get;
            set;
        }

        public ProvisioningConfigurationDto ProvisioningConfiguration
        {
            get;
            set;
        }
    }
}
