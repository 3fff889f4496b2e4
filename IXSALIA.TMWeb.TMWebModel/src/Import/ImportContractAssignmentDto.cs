/*
 * Serializable import record tying a staff value to an optional contract from a given start date
 * of assignment.
 */
using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    [Serializable]
    public class ImportContractAssignmentDto
    {
        public ImportContractAssignmentDto()
        {
        }

        public Date StartOfAssignment { get; set; }
        
        public Int64 Staff { get; set; }
        
        public Int64? Contract { get; set; }
    }
}
