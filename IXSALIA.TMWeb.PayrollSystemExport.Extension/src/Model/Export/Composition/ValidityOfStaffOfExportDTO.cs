/*
 * Pairs a validity flag with a sequence of invalidity reasons; nothing ties the two together, so
 * InvalidityReasons stays null unless set, even when IsValid is false.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition
{
    public class ValidityOfStaffOfExportDto
    {
        public ValidityOfStaffOfExportDto()
        {
        }

        public bool IsValid { get; set; }
        public IEnumerable<InvalidStaffOfExportReasonType> InvalidityReasons { get; set; }
    }
}
