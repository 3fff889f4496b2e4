using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Contract
{
    /// <summary>
    /// Time account settings of a contract.
    /// </summary>
    public class TimeAccountSettingsOfContractDto
    {
        public TimeAccountSettingsOfContractDto()
        {
        }

        /// <summary>
        /// Null means the time account is not corrected automatically.
        /// </summary>
        public AutoTimeAccountCorrectionSettingsOfContractDto AutoTimeAccountCorrectionSettings { get; set; }
    }
}
