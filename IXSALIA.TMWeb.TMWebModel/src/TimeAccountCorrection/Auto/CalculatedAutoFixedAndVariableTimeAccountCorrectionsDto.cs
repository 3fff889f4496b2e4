using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// DTO, used to return a list of calculated automatic fixed and variable time account corrections for a staff
    /// </summary>
    public class CalculatedAutoFixedAndVariableTimeAccountCorrectionsDto {
        /// <summary>
        /// Parameterless constructor; both lists start empty, not null.
        /// </summary>
        public CalculatedAutoFixedAndVariableTimeAccountCorrectionsDto() {
        }

        /// <summary>
        /// the calculated automatic stack value time account corrections
        /// </summary>
        public TimeSpan AutoVariableTimeAccountCorrection { get; set; }

        /// <summary>
        /// the calculated automatic fixed value time account corrections
        /// </summary>
        public TimeSpan AutoFixedTimeAccountCorrection { get; set; }

        /// <summary>
        /// the list of calculated automatic variable time account corrections, from which the summed up value is AutoVariableTimeAccountCorrection
        /// </summary>
        public IEnumerable<CalculatedAutoVariableTimeAccountCorrectionDto>
            CalculatedAutoVariableTimeAccountCorrections { get; set; } =
            Enumerable.Empty<CalculatedAutoVariableTimeAccountCorrectionDto>();

        /// <summary>
        /// the list of calculated automatic fixed time account corrections, from which the summed up value is AutoFixedTimeAccountCorrection
        /// </summary>
        public IEnumerable<CalculatedAutoFixedTimeAccountCorrectionDto>
            CalculatedAutoFixedTimeAccountCorrections { get; set; } =
            Enumerable.Empty<CalculatedAutoFixedTimeAccountCorrectionDto>();
    }
}
