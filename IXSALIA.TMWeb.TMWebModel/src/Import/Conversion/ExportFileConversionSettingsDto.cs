/*
 * Settings for converting an export file: a start month from Itenso.TimePeriod and one switch for
 * each data kind, covering staff master data, contracts, leave, time accounts and time bookings.
 * The class only holds values, and every switch starts as false until it is set.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion
{
    public class ExportFileConversionSettingsDto
    {
        public ExportFileConversionSettingsDto()
        {
        }

        public Month StartMonth { get; set; }
        public bool IsConvertingStaffMasterData { get; set; }
        public bool IsConvertingContractData { get; set; }
        public bool IsConvertingLeaveData { get; set; }
        public bool IsConvertingTimeAccountData { get; set; }
        public bool IsConvertingTimeBookingData { get; set; }
    }
}
