using System.Diagnostics.CodeAnalysis;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7 {
    /// <summary>
    /// Identification read at a plus7 terminal; which number is meaningful depends on
    /// TransponderType.
    /// </summary>
    [SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
    public class TMWebUidDto {

        public TMWebUidDto() {
        }

        /// <summary>
        /// <see cref="TMWebPlus7TransponderType"/>
        /// </summary>
        public TMWebPlus7TransponderType TransponderType { get; set; }

        /// <summary>
        /// Unique number on physical transponder. Usually the GAT format. Can be null for <see cref="UidForStaffAnalysisResultDto.IsValid"/> plus7 identification tokens!
        /// </summary>
        public long? TransponderNumber { get; set; }

        /// <summary>
        /// Binary data located in the main application of Mifare Desfire cards. 
        /// Usually the PIN code of a <see cref="StaffDto"/> (EncID). Can be null for <see cref="UidForStaffAnalysisResultDto.IsValid"/> plus7 identification tokens!
        ///</summary>
        public byte[] NfcIdentificationToken { get; set; }  
    }
}
