/*
 * Outcome of matching a UID to staff. It counts as valid exactly when no trouble type is set,
 * whatever StaffId holds.
 */
namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus7 {
    public class UidForStaffAnalysisResultDto {

        public UidForStaffAnalysisResultDto() {
        }

        public bool IsValid => !TroubleType.HasValue;

        public long? StaffId { get; set; }

        public TroubleBooking.TroubleType? TroubleType { get; set; }
        
    }
}
