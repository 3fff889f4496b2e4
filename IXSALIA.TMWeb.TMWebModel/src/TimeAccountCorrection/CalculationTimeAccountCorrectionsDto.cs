using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection {
    /// <summary>
    /// DTO, used to be the representation of a time account correction
    /// </summary>
    public class CalculationTimeAccountCorrectionsDto {
        /// <summary>
        /// Parameterless constructor; every collection stays null until assigned, so callers have
        /// to check before enumerating.
        /// </summary>
        public CalculationTimeAccountCorrectionsDto() {
        }

        /// <summary>
        /// the variable time account corrections
        /// </summary>
        public IEnumerable<CalculationVariableTimeAccountCorrectionDto> VariableTimeAccountCorrections { get; set; }

        /// <summary>
        /// the fixed time account corrections
        /// </summary>
        public IEnumerable<CalculationFixedTimeAccountCorrectionDto> FixedTimeAccountCorrections { get; set; }

        /// <summary>
        /// the automatic variable time account corrections
        /// </summary>
        public IEnumerable<CalculationAutoVariableTimeAccountCorrectionDto> AutoVariableTimeAccountCorrections { get; set; }

        /// <summary>
        /// the automatic fixed time account corrections
        /// </summary>
        public IEnumerable<CalculationAutoFixedTimeAccountCorrectionDto> AutoFixedTimeAccountCorrections { get; set; }

        /// <summary>
        /// the automatic included overtime time account corrections
        /// </summary>
        public IEnumerable<CalculationAutoIncludedOvertimeTimeAccountCorrectionDto> AutoIncludedOvertimeTimeAccountCorrections { get; set; }
    }
}
