using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// Settings of a contract for the automatic time account correction at the end of each month
    /// </summary>
    public class AutoTimeAccountCorrectionSettingsOfContractDto {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public AutoTimeAccountCorrectionSettingsOfContractDto() {
        }

        /// <summary>
        /// the kind of the automatic time account correction
        /// </summary>
        public AutoTimeAccountCorrectionType Type { get; set; }

        /// <summary>
        /// the value of the correction
        /// </summary>
        public TimeSpan Value { get; set; }

        /// <summary>
        /// the upper balance bound
        /// </summary>
        public TimeSpan? UpperBalanceBound { get; set; }

        /// <summary>
        /// the lower balance bound
        /// </summary>
        public TimeSpan? LowerBalanceBound { get; set; }

        /// <summary>
        /// the comment of the generated corrections
        /// </summary>
        public string Comment { get; set; }
    }
}
