using System;
using IXSALIA.TMWeb.TMWebModel.Import.Conversion;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    /// <summary>
    /// Holds all import related settings.
    /// </summary>
    public class ImportSettingsDto
    {
        /// <summary>
        /// Flags are false and StartMonth has its default value until they are set.
        /// </summary>
        public ImportSettingsDto()
        {
        }

        /// <summary>
        /// Gets or sets the start month expected inside the export file.
        /// </summary>
        public Month StartMonth { get; set; }

        /// <summary>
        /// Gets or sets if staff master data is supposed to be imported.
        /// </summary>
        public Boolean IsImportingStaffMasterData { get; set; }

        /// <summary>
        /// Gets or sets if contract data is supposed to be imported.
        /// </summary>
        public Boolean IsImportingContractData { get; set; }

        /// <summary>
        /// Gets or sets if leave data is supposed to be imported.
        /// </summary>
        public Boolean IsImportingLeaveData { get; set; }

        /// <summary>
        /// Gets or sets if time account data is supposed to be imported.
        /// </summary>
        public Boolean IsImportingTimeAccountData { get; set; }

        /// <summary>
        /// Gets or sets if time booking data is supposed to be imported.
        /// </summary>
        public Boolean IsImportingTimeBookingData { get; set; }

        /// <summary>
        /// Converts default settings to settings that are applied for time bookings conversion.
        /// </summary>
        /// <returns>The converted settings.</returns>
        public ExportFileConversionSettingsDto ToExportFileConversionSettingsDto()
        {
            // Maps one to one between the two setting types. A new import flag must also be mapped
            // here, or the conversion skips that data.
            return new ExportFileConversionSettingsDto
                       {
                          StartMonth = this.StartMonth,
                          IsConvertingStaffMasterData = this.IsImportingStaffMasterData,
                          IsConvertingContractData = this.IsImportingContractData,
                          IsConvertingLeaveData = this.IsImportingLeaveData,
                          IsConvertingTimeAccountData = this.IsImportingTimeAccountData,
                          IsConvertingTimeBookingData = this.IsImportingTimeBookingData
                       };
        }
    }
}
