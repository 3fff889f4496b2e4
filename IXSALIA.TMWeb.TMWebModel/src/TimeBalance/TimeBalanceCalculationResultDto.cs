using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace IXSALIA.TMWeb.TMWebModel.TimeBalance {
    [SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
    public class TimeBalanceCalculationResultDto {
        
        public TimeBalanceCalculationResultDto() {
        }

        /// <summary>
        /// this might be differ from the requested time balance calculation information like the calculation date
        /// </summary>
        public TimeBalanceCalculationInformationDto Information { get; set; }

        public IEnumerable<TimeBalanceEntryDto> UpdatedTimeBalanceEntries { get; set; }

        /// <summary>
        /// Throws if Information is null, since the staff id is only read through it.
        /// </summary>
        public long StaffId => 
            this.Information.StaffId;
    }
}
