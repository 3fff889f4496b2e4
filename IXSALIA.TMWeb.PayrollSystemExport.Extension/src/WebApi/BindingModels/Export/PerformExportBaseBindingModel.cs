/*
 * Holds the calendar month shared by every export request and builds an ExportStartParametersDto
 * from three parts: that month, the payroll system type passed in by the caller, and the staff
 * selection each derived model returns from ToStaffSelectionDto.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export
{
    /// <summary>
    /// The month of an export; the derived models select its staff.
    /// </summary>
    [DataContract]
    public abstract class PerformExportBaseBindingModel
    {
        /// <summary>
        /// ToExportStartParametersDto calls a method on CalendarMonth, so CalendarMonth needs a
        /// value here.
        /// </summary>
        [Required]
        [DataMember(Name = nameof(CalendarMonth))]
        public CalendarMonthBindingModel CalendarMonth { get; set; }

        public ExportStartParametersDto ToExportStartParametersDto(PayrollSystemType payrollSystemType)
        {
            return new ExportStartParametersDto
            {
                PayrollSystemType = payrollSystemType,
                CalculationMonth = CalendarMonth.ToCalculationMonthDto(),
                Staff = ToStaffSelectionDto()
            };
        }

        protected abstract ExportStartParametersStaffSelectionDto ToStaffSelectionDto();
    }
}
