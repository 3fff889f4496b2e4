using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

#nullable enable

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Contract
{
    /// <summary>
    ///     The database accessor interface for the export definition management of contracts.
    /// </summary>
    public interface IExportDefinitionsOfContractDataAccessor
    {
        /// <summary>
        ///     Gets the export definition of the contract.
        /// </summary>
        /// <param name="contractId">The id of the contract.</param>
        /// <param name="payrollSystemType">The payroll system to identify the configured export definition process by.</param>
        /// <returns>The export definition; or, <c>null</c>, if for the staff and payroll system no export definition is configured.</returns>
        CommonExportSettingsOfContractDto? GetExportDefinitionOfContract(long contractId, PayrollSystemType payrollSystemType);

        /// <summary>
        ///     Sets the export definition of the staff.
        /// </summary>
        /// <param name="contractId">The id of the contract.</param>
        /// <param name="payrollSystemType">The payroll system to identify the configured export definition process by.</param>
        /// <param name="setExportDefinitionOfContractDto">The export definition.</param>
        void SetExportDefinitionOfContract(long contractId, PayrollSystemType payrollSystemType, SetExportDefinitionOfContractDto setExportDefinitionOfContractDto);
    }
}
