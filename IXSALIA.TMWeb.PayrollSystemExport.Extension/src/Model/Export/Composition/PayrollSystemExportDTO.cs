/*
 * Holds one month's export result shared by the payroll-specific export types and sorts its staff
 * into three disjoint groups: valid and not fully ignored, valid and fully ignored, and invalid.
 * Each group property filters Staff again and builds a fresh list on every read. The boolean
 * summaries compare these group counts with the total count of Staff.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition
{
    public abstract class PayrollSystemExportDto
    {
        protected PayrollSystemExportDto()
        {
        }

        public ExportValidityType Validity { get; set; }
        public CalculationMonthDto CalculationMonth { get; set; }
        public IEnumerable<EvaluatedStaffOfExportDto> Staff { get; set; }

        /// <summary>
        /// Staff whose Validity is null count as not valid here, and InvalidStaff skips them too,
        /// so they fall into no group; a null Staff yields an empty sequence.
        /// </summary>
        public IEnumerable<EvaluatedStaffOfExportDto> EvaluatedStaff => Staff?
            .Where(staff => staff.Validity?.IsValid ?? false)
            .Where(staff => !staff.IsFullyIgnored)
            .ToList() ?? Enumerable.Empty<EvaluatedStaffOfExportDto>();

        public IEnumerable<EvaluatedStaffOfExportDto> IgnoredStaff => Staff?
            .Where(staff => staff.Validity?.IsValid ?? false)
            .Where(staff => staff.IsFullyIgnored)
            .ToList() ?? Enumerable.Empty<EvaluatedStaffOfExportDto>();

        /// <summary>
        /// IsFullyIgnored is not checked, so invalid staff never appear in IgnoredStaff. Example:
        /// three staff, one valid, one invalid and one with null Validity, give group counts 1, 0
        /// and 1, so AreAllStaffInvalidOrIgnored compares 3 with 1 and is false. With Staff null or
        /// empty, each of the three count comparisons below is 0 == 0 and thus true.
        /// </summary>
        public IEnumerable<EvaluatedStaffOfExportDto> InvalidStaff => Staff?
            .Where(staff => staff.Validity?.IsValid == false)
            .ToList() ?? Enumerable.Empty<EvaluatedStaffOfExportDto>();

        /// <summary>
        ///     TRUE <=> [ mindestens 1 valider Mitarbeiter ] UND [ alle Mitarbeiter valide ]
        /// </summary>
        public bool IsAnyStaffValidAndAllValidOrIgnored =>
            EvaluatedStaff?.Any() is true && InvalidStaff.Empty();

        /// <summary>
        ///     TRUE <=> [ gesamter Mitarbeiter ignoriert ]
        /// </summary>
        public bool AreAllStaffIgnored => (Staff?.Count() ?? 0) == IgnoredStaff.Count();

        /// <summary>
        ///     TRUE <=> [ kein valider Mitarbeiter ] UND [ gesamter Mitarbeiter ungültig ]
        /// </summary>
        public bool AreAllStaffInvalid => (Staff?.Count() ?? 0) == InvalidStaff.Count();

        /// <summary>
        ///     TRUE <=> [ kein valider Mitarbeiter ] UND [ jeder Mitarbeiter ungültig oder ignoriert ]
        /// </summary>
        public bool AreAllStaffInvalidOrIgnored => (Staff?.Count() ?? 0) == InvalidStaff.Count() + IgnoredStaff.Count();
    }
}
