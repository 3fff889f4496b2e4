/*
 * Input data gathered for staff data export calculations: staff, month definitions, leave
 * information, time balance lists, premium definitions, absence causes, time account corrections
 * and holiday definitions. It is only a container; nothing here ties the collections to each
 * other.
 */
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Calculation.TimeBalanceList;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebExporter.Model.Premium;
using IXSALIA.TMWeb.TMWebExporter.Model.Absence;
using IXSALIA.TMWeb.TMWebExporter.Model.Holiday;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport
{
    public class StaffDataExportCalculationBaseDto
    {
        public IEnumerable<StaffDto> Staff
        {
            get;
            set;
        }

        public IEnumerable<MonthDefinitionDto> MonthDefinitions
        {
            get;
            set;
        }

        public IEnumerable<StaffLeaveInformationDto> StaffLeaveInformation
        {
            get;
            set;
        }

        public IEnumerable<TimeBalanceListDto> TimeBalanceLists
        {
            get;
            set;
        }

        /// <summary>
        /// Premium definitions appear twice: as TMWebModel DTOs here and as TMWebExporter.Model
        /// DTOs in the next property.
        /// </summary>
        public IEnumerable<PremiumDefinitionDto> PremiumDefinitions
        {
            get;
            set;
        }

        public IEnumerable<BasicPremiumDefinitionDto> PremiumDefinitionsAsExportDtos
        {
            get;
            set;
        }

        /// <summary>
        /// Absence causes appear twice as well: as TMWebModel DTOs here and as TMWebExporter.Model
        /// DTOs in the next property.
        /// </summary>
        public IEnumerable<AbsenceCauseDto> AbsenceCauses
        {
            get;
            set;
        }

        public IEnumerable<BasicAbsenceCauseDto> AbsenceCausesAsExportDtos
        {
            get;
            set;
        }

        /// <summary>
        /// One corrections object, next to the per-staff sequence of calculated corrections below.
        /// </summary>
        public TimeAccountCorrectionsDto TimeAccountCorrections
        {
            get;
            set;
        }

        public IEnumerable<CalculatedTimeAccountCorrectionsOfStaffDto> CalculatedTimeAccountCorrections
        {
            get;
            set;
        }

        /// <summary>
        /// Holiday definitions come only in the TMWebExporter.Model form.
        /// </summary>
        public IEnumerable<HolidayDefinitionDto> HolidayDefinitionsAsExportDtos
        {
            get;
            set;
        }
    }
}
