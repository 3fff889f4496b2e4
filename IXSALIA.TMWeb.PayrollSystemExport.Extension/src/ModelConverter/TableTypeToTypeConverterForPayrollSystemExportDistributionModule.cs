/*
 * Maps a web API table type to the binding model type used for its rows. It covers the payroll
 * system export tables for wage types, for export definitions, and for staff with a deviant staff
 * number in each payroll system. Unlisted table types fall out of the switch and throw
 * InvalidOperationException with the value's name.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Staff.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.ModelConverter.TableTypeToTypeConverter;
using System;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.ModelConverter
{
    public class TableTypeToTypeConverterForPayrollSystemExportDistributionModule : ITableTypeToTypeConverterForPayrollSystemExportDistributionModule
    {
        public TableTypeToTypeConverterForPayrollSystemExportDistributionModule()
        {}

        public Type ConvertTableTypeToModelType(TableTypeWebApi tableType)
        {
            switch (tableType)
            {
                // These four wage type tables share one open generic type. The caller must supply
                // the type argument before the type can be instantiated.
                case TableTypeWebApi.PayrollSystemExportWageTypeList:
                case TableTypeWebApi.PayrollSystemExportWageTypeSelectedId:
                case TableTypeWebApi.PayrollSystemExportWageTypesOfMonthlyCapturingDefinitionList:
                case TableTypeWebApi.PayrollSystemExportWageTypesNotInMonthlyCapturingDefinitionList:
                {
                    return typeof(GetWageTypeBindingModel<>);
                }

                case TableTypeWebApi.PayrollSystemExportExportDefinitionsOfPayrollSystemList:
                case TableTypeWebApi.PayrollSystemExportExportDefinitionSelectedId:
                {
                    return typeof(GetExportDefinitionBaseBindingModel);
                }

                // Staff tables are split by payroll system, with one binding model each for Dalug,
                // Lodas and Lexware.
                case TableTypeWebApi.PayrollSystemExportDalugStaffWithDeviantStaffNumberList:
                {
                    return typeof(StaffWithDeviantStaffNumberForDalugBindingModel);
                }

                case TableTypeWebApi.PayrollSystemExportLodasStaffWithDeviantStaffNumberList:
                {
                    return typeof(StaffWithDeviantStaffNumberForLodasBindingModel);
                }

                case TableTypeWebApi.PayrollSystemExportLexwareStaffWithDeviantStaffNumberList:
                {
                    return typeof(StaffWithDeviantStaffNumberForLexwareBindingModel);
                }
            }

            // Reached for any table type not matched above, since every case returns.
            throw new InvalidOperationException("not supported table type: " + tableType.GetNameOfValue());
        }
    }
}
