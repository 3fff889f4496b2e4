using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection {
    /// <summary>
    /// DTO, used to be the representation of a time account correction
    /// </summary>
    public class TimeAccountCorrectionsDto {
        /// <summary>
        /// Parameterless constructor; every collection stays null until assigned.
        /// </summary>
        public TimeAccountCorrectionsDto() {
        }

        /// <summary>
        /// the variable time account corrections
        /// </summary>
        public IEnumerable<VariableTimeAccountCorrectionDto> VariableTimeAccountCorrections { get; set; }

        /// <summary>
        /// the fixed time account corrections
        /// </summary>
        public IEnumerable<FixedTimeAccountCorrectionDto> FixedTimeAccountCorrections { get; set; }

        /// <summary>
        /// the automatic variable time account corrections
        /// </summary>
        public IEnumerable<AutoVariableTimeAccountCorrectionDto> AutoVariableTimeAccountCorrections { get; set; }

        /// <summary>
        /// the automatic fixed time account corrections
        /// </summary>
        public IEnumerable<AutoFixedTimeAccountCorrectionDto> AutoFixedTimeAccountCorrections { get; set; }

        /// <summary>
        /// the automatic included overtime time account corrections
        /// </summary>
        public IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto>
            AutoIncludedOvertimeTimeAccountCorrections { get; set; }
    }
}
