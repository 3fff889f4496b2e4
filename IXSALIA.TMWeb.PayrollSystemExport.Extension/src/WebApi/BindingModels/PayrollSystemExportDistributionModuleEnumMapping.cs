/*
 * Maps the payroll system export enums between model and WebApi. The wage type kind goes toward
 * the model through an extension method, the payroll system type goes both ways, and the export
 * validity goes toward the WebApi. Each switch matches by member name, not by numeric value, and
 * throws for any value it does not list.
 */
using System;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Export.Result;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels
{
    /// <summary>
    /// Converts the enums of the payroll system export module between the model and the WebApi.
    /// </summary>
    public static class PayrollSystemExportDistributionModuleEnumMapping
    {
        /// <summary>
        /// Delegates to the extension method of the same name on the WebApi value, so the mapping
        /// rules live there.
        /// </summary>
        public static WageTypeKind ConvertWageTypeKindWebApi(WageTypeKindWebApi wageTypeKind)
        {
            return wageTypeKind.ConvertWageTypeKindWebApi();
        }

        /// <summary>
        /// For example, PayrollSystemType.DatevLodas returns PayrollSystemTypeWebApi.DatevLodas. A
        /// member added to either enum needs a case here and in ConvertPayrollSystemTypeWebApi, or
        /// it reaches the default branch.
        /// </summary>
        public static PayrollSystemTypeWebApi ConvertPayrollSystemType(PayrollSystemType payrollSystemType)
        {
            switch (payrollSystemType)
            {
                case PayrollSystemType.DatevLohnUndGehalt:
                    return PayrollSystemTypeWebApi.DatevLohnUndGehalt;
                case PayrollSystemType.DatevLodas:
                    return PayrollSystemTypeWebApi.DatevLodas;
                case PayrollSystemType.Lexware:
                    return PayrollSystemTypeWebApi.Lexware;
                default:
                    // The exception names the parameter and carries the rejected value, so an
                    // undefined value such as (PayrollSystemType)99 is reported as it is.
                    throw new ArgumentOutOfRangeException(nameof(payrollSystemType), payrollSystemType, null);
            }
        }

        public static PayrollSystemType ConvertPayrollSystemTypeWebApi(PayrollSystemTypeWebApi payrollSystemType)
        {
            switch (payrollSystemType)
            {
                case PayrollSystemTypeWebApi.DatevLohnUndGehalt:
                    return PayrollSystemType.DatevLohnUndGehalt;
                case PayrollSystemTypeWebApi.DatevLodas:
                    return PayrollSystemType.DatevLodas;
                case PayrollSystemTypeWebApi.Lexware:
                    return PayrollSystemType.Lexware;
                default:
                    throw new ArgumentOutOfRangeException(nameof(payrollSystemType), payrollSystemType, null);
            }
        }

        /// <summary>
        /// Covers five validity members; for example, ExportValidityType.AllStaffIgnored becomes
        /// ExportValidityTypeWebApi.AllStaffIgnored, and any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ExportValidityTypeWebApi ConvertExportValidityType(ExportValidityType exportValidity)
        {
            switch (exportValidity)
            {
                case ExportValidityType.Successful:
                    return ExportValidityTypeWebApi.Successful;
                case ExportValidityType.PartiallySuccessful:
                    return ExportValidityTypeWebApi.PartiallySuccessful;
                case ExportValidityType.Failed:
                    return ExportValidityTypeWebApi.Failed;
                case ExportValidityType.Cancelled:
                    return ExportValidityTypeWebApi.Cancelled;
                case ExportValidityType.AllStaffIgnored:
                    return ExportValidityTypeWebApi.AllStaffIgnored;
                default:
                    throw new ArgumentOutOfRangeException(nameof(exportValidity), exportValidity, null);
            }
        }
    }
}
