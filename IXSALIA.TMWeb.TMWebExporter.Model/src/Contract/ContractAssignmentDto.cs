/*
 * Assigns a contract from a start date to an optional end date, using Itenso.TimePeriod dates;
 * both the contract id and the end may be null.
 */
using p4 = Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.Model.Contract
{
    public class ContractAssignmentDto
    {
        public System.Nullable<System.Int64> ContractId { get; set; }
        public p4::Date Start { get; set; }
        public System.Nullable<p4::Date> End { get; set; }
    }
}
