/*
 * Describes the state of one staff member's time balance calculation: a date frame, an optional
 * original start date, and a validity value from which two flags are derived.
 * MustTimeBalancesBeRecalculated is true for one validity value only. IsValidForCalculation
 * accepts three values and rejects the rest.
 */
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Logging;

namespace IXSALIA.TMWeb.TMWebModel.TimeBalance {
    public class TimeBalanceCalculationInformationDto {
        
        /// <summary>
        /// A static logger shared by every instance. It is used only when IsValidForCalculation
        /// meets a validity value it does not list.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<TimeBalanceCalculationInformationDto>();

        /// <summary>
        /// Has no setter, so the staff id is fixed by the constructor.
        /// </summary>
        public long StaffId { get; }

        public TimeBalanceCalculationInformationDto(long staffId) {
            this.StaffId = staffId;
        }

		public IDateFrame CalculationRange { get; set; }
        
        public Date? OriginalCalculationStartDate { get; set; }

        public TimeBalanceCalculationSettingsValidityType Validity {
            get;
            set;
        }

        /// <summary>
        /// TimeBalancesAreUpToDate and StaffNeverHasAnyAssignedContract are valid but give false
        /// here, so IsValidForCalculation being true does not imply a recalculation.
        /// </summary>
        public bool MustTimeBalancesBeRecalculated =>
            Validity == TimeBalanceCalculationSettingsValidityType.TimeBalancesCanBeCalculated;

        public bool IsValidForCalculation {
            get {
                switch (Validity) {
                    case TimeBalanceCalculationSettingsValidityType.TimeBalancesCanBeCalculated:
                    case TimeBalanceCalculationSettingsValidityType.TimeBalancesAreUpToDate:
                    case TimeBalanceCalculationSettingsValidityType.StaffNeverHasAnyAssignedContract:
                        return true;
                    case TimeBalanceCalculationSettingsValidityType.WorkingDaysAreInvalid:
                    case TimeBalanceCalculationSettingsValidityType.ClosingDateConflictsWithCalculationDate:
                    case TimeBalanceCalculationSettingsValidityType.OriginalCalculationStartDateIsInvalid:
                        return false;
                    // Any validity value not listed above, such as a newly added enum member, is
                    // logged as an error and treated as invalid instead of throwing.
                    default:
                        logger.Error("TimeBalanceCalculationSettingsValidityType not supported: " + Validity);
                        return false;
                }
            }
        }
   
		public Date? InvalidWorkingDay { get; set; }

		public Date? ClosingDate { get; set; }

        public Date? FirstDateWithAssignedContract { get; set; }

    }
}
