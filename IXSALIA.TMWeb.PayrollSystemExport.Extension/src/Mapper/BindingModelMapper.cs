/*
 * Turns Web API binding models into the DTOs the export module works with, as extension methods
 * that copy fields one to one and convert only the wage type kind and the nested calculation
 * through further extension calls.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType.Lodas;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Mapper
{
    /// <summary>
    /// Converts binding models of the payroll system export module into model DTOs.
    /// </summary>
    public static class BindingModelMapper
    {
        /// <summary>
        /// Sets only the name, kind and external id, so the created wage type carries no
        /// calculation.
        /// </summary>
        public static CreateLodasWageTypeDto ToCreateLodasWageTypeDto(this CreateLodasWageTypeBindingModel wageTypeToCreate)
        {
            return new CreateLodasWageTypeDto
            {
                Name = wageTypeToCreate.Name,
                Kind = wageTypeToCreate.Kind.ConvertWageTypeKindWebApi(),
                ExternalId = wageTypeToCreate.ExternalId
            };
        }

        /// <summary>
        /// The id comes from the caller rather than the binding model, and a null Calculation stays
        /// null instead of being converted.
        /// </summary>
        public static EditLodasWageTypeDto ToEditLodasWageTypeDto(this EditLodasWageTypeBindingModel editedValues, long wageTypeId)
        {
            return new EditLodasWageTypeDto
            {
                Id = wageTypeId,
                Name = editedValues.Name,
                ExternalId = editedValues.ExternalId,
                Calculation = editedValues.Calculation?.ToCreateCalculationDto()
            };
        }

        /// <summary>
        /// Copies the staff id and the deviant staff number unchanged.
        /// </summary>
        public static DalugDeviantStaffNumberDto ToDalugDeviantStaffNumberDto(this SetDeviantStaffNumberForDalugBindingModel deviantStaffNumberToSet)
        {
            return new DalugDeviantStaffNumberDto
            {
                StaffId = deviantStaffNumberToSet.StaffId,
                DeviantStaffNumber = deviantStaffNumberToSet.DeviantStaffNumber
            };
        }
    }
}
