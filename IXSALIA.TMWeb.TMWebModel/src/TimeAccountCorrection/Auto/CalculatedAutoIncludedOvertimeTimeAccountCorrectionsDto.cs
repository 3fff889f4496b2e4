using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto {
    /// <summary>
    /// DTO, used to return a list of calculated automatic included overtime time account corrections for a staff
    /// </summary>
    public class CalculatedAutoIncludedOvertimeTimeAccountCorrectionsDto {
        /// <summary>
        /// Parameterless constructor; CalculatedCorrection stays null until assigned.
        /// </summary>
        public CalculatedAutoIncludedOvertimeTimeAccountCorrectionsDto() {
        }

        /// <summary>
        /// the calculated automatic stack result time account corrections
        /// </summary>
        public TimeSpan AutoIncludedOvertimeTimeAccountCorrection { get; set; }

        /// <summary>
        /// the matching correction itself
        /// </summary>
        public CalculatedAutoIncludedOvertimeTimeAccountCorrectionDto CalculatedCorrection { get; set; }
    }
}
