/*
 * Gathers everything the staff info export uses for a single staff member. That covers the layout
 * configuration, the time balance list, time account and leave figures, and lookup data for
 * premiums, absence causes, holidays and time account corrections. The constructor assigns
 * nothing, so every member starts as null and each part may be missing.
 */
using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebExporter.Model.Absence;
using IXSALIA.TMWeb.TMWebExporter.Model.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Holiday;
using IXSALIA.TMWeb.TMWebExporter.Model.Premium;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Leave;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.TimeAccount;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;

namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo
{
    public class StaffInfoExportSettingsDto
    {
        public StaffInfoExportSettingsDto()
        {
        }

        public StaffInfoExportConfigurationDto? Configuration { get; set; }

        public TimeBalanceListDto? TimeBalanceList { get; set; }

        public TimeAccountInformationDto? TimeAccount { get; set; }

        public LeaveInformationDto? Leave { get; set; }

        public StaffInformationDto? Staff { get; set; }

        public IEnumerable<BasicPremiumDefinitionDto>? PremiumDefinitions { get; set; }

        public IEnumerable<BasicAbsenceCauseDto>? AbsenceCauses { get; set; }

        public TimeAccountCorrectionsDto? TimeAccountCorrections { get; set; }

        /// <summary>
        /// Holiday corrections list definition identifiers in their HolidayDefinitions, and those
        /// identifiers can be resolved against the Id of these entries.
        /// </summary>
        public IEnumerable<HolidayDefinitionDto>? HolidayDefinitions { get; set; }
    }
}
