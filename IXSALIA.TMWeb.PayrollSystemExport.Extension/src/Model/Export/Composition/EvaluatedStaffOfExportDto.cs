using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.Calculation;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition
{
    /// <summary>
    /// A staff member of an export with its validity and the export definitions of its month.
    /// </summary>
    public class EvaluatedStaffOfExportDto
    {
        public long Id { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        public long OriginalStaffNumber { get; set; }
        public string StaffNumberForExport { get; set; }
        public MonthDefinitionDto MonthDefinition { get; set; }

        /// <summary>
        /// True when no working day of the month is exported.
        /// </summary>
        public bool IsFullyIgnored { get; set; }

        public ValidityOfStaffOfExportDto Validity { get; set; }
        public IEnumerable<long> ExportDefinitionIds { get; set; }
    }
}
