/*
 * Working-time status of one staff member, with its validity, evaluated absences and a nullable
 * working-day flag.
 */
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus {
    public class WorkingTimeStatusWithStaffInformationDto {
        public WorkingTimeStatusWithStaffInformationDto() { }

        public StaffDto Staff { get; set; }

        public WorkingTimeStatusType WorkingTimeStatus { get; set; }

        public WorkingTimeStatusOfStaffValidityType Validity { get; set; }

        /// <summary>
        /// True only when Validity is Available; every other validity value counts as not valid.
        /// </summary>
        public bool IsValid => Validity == WorkingTimeStatusOfStaffValidityType.Available;

        public IEnumerable<EvaluatedAbsenceDto> EvaluatedAbsences { get; set; }
        
        /// <summary>
        /// Null when not set, which keeps it distinct from false.
        /// </summary>
        public bool? IsWorkingDay { get; set; }
    }
}
