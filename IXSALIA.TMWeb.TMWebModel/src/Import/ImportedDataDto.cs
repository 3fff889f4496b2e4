using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Leave;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    /// <summary>
    /// What an import actually changed. Several results are merged with Import.
    /// </summary>
    [Serializable]
    public class ImportedDataDto
    {
        /// <summary>
        /// Owned list. It is never handed out directly.
        /// </summary>
        private readonly IList<StaffLeaveInformationDto> importedStaffLeaveInformation = new List<StaffLeaveInformationDto>();

        public ImportedDataDto()
        {
        }
        
        /// <summary>
        /// Gets if any staff is imported.
        /// </summary>
        public Boolean IsAnyStaffImported { get; set; }

        /// <summary>
        /// Gets if any time bookings were imported.
        /// </summary>
        public Boolean IsAnyTimeBookingImported { get; set; }

        /// <summary>
        /// Gets if any time account corrections were imported.
        /// </summary>
        public Boolean IsAnyTimeAccountCorrectionImported { get; set; }

        /// <summary>
        /// Gets if any weekly work schedule was imported.
        /// </summary>
        public Boolean IsAnyWeeklyWorkScheduleImported { get; set; }

        /// <summary>
        /// Gets if any contract was imported.
        /// </summary>
        public Boolean IsAnyContractImported { get; set; }

        /// <summary>
        /// Gets if any contract assignment was imported.
        /// </summary>
        public Boolean IsAnyContractAssignmentImported { get; set; }

        /// <summary>
        /// Gets if any fixed time account corrections were imported.
        /// </summary>
        public Boolean IsAnyFixedTimeAccountCorrectionImported { get; set; }

        /// <summary>
        /// Gets all imported staff leave information.
        /// </summary>
        public IEnumerable<StaffLeaveInformationDto> ImportedStaffLeaveInformation
        {
            // Returns a copy, so callers cannot change the internal list.
            get { return importedStaffLeaveInformation.ToList(); }
            set
            {
                // Clears first, so setting the list replaces its contents rather than adding to
                // them.
                importedStaffLeaveInformation.Clear();
                IListUtils.AddRange(importedStaffLeaveInformation, value);
            }
        }
        
        /// <summary>
        /// Merges another result into this one. A flag that is already true stays true, so each
        /// flag acts as a logical OR.
        /// </summary>
        public void Import(
            ImportedDataDto importedData)
        {
            // Throws if the argument is null.
            CheckUtils.EnsureNotNull(importedData);

            if (false == IsAnyStaffImported)
            {
                IsAnyStaffImported = importedData.IsAnyStaffImported;
            }

            if (false == IsAnyTimeBookingImported)
            {
                IsAnyTimeBookingImported = importedData.IsAnyTimeBookingImported;
            }

            if (false == IsAnyTimeAccountCorrectionImported)
            {
                IsAnyTimeAccountCorrectionImported = importedData.IsAnyTimeAccountCorrectionImported;
            }

            if (false == IsAnyWeeklyWorkScheduleImported)
            {
                IsAnyWeeklyWorkScheduleImported = importedData.IsAnyWeeklyWorkScheduleImported;
            }
            
            if (false == IsAnyContractImported)
            {
                IsAnyContractImported = importedData.IsAnyContractImported;
            }
            
            if (false == IsAnyContractAssignmentImported)
            {
                IsAnyContractAssignmentImported = importedData.IsAnyContractAssignmentImported;
            }

            if (false == IsAnyFixedTimeAccountCorrectionImported)
            {
                IsAnyFixedTimeAccountCorrectionImported = importedData.IsAnyFixedTimeAccountCorrectionImported;
            }

            // Leave entries are appended, and duplicates are kept.
            IListUtils.AddRange(this.importedStaffLeaveInformation, importedData.ImportedStaffLeaveInformation);
        }

        /// <summary>
        /// Checks if any data was imported.
        /// </summary>
        /// <returns>True, if data was imported, false if not.</returns>
        public Boolean IsAnyDataImported()
        {
            // Leave data counts through its list rather than a flag. Checking it builds a copy of
            // the list.
            return this.IsAnyStaffImported
                   || this.IsAnyTimeBookingImported
                   || this.IsAnyTimeAccountCorrectionImported
                   || this.IsAnyWeeklyWorkScheduleImported
                   || this.IsAnyContractImported
                   || this.IsAnyContractAssignmentImported
                   || this.ImportedStaffLeaveInformation.Any()
                   || this.IsAnyFixedTimeAccountCorrectionImported;
        }
    }
}
