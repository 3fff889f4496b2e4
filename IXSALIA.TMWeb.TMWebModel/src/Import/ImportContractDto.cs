/*
 * Serializable import record for one contract: number, name, description and an optional weekly
 * work schedule reference that stays null when none is given.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    [Serializable]
    public class ImportContractDto
    {
        public ImportContractDto()
        {
        }

        public Int64 Number { get; set; }
        
        public String Name { get; set; }
        
        public String Description { get; set; }

        public Int64? WeeklyWorkSchedule { get; set; }
    }
}
