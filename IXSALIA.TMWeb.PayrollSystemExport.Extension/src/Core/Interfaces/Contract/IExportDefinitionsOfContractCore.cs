using Itenso.TimePeriod;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Contract
{
    /// <summary>
    /// Core for receiving all export definitions over all payroll systems.
    /// </summary>
    public interface IExportDefinitionsOfContractCore
    {
        /// <summary>
        /// Receives the export settings - maybe an over all payroll system export definition, respectively a fallback payroll system export definition.
        /// </summary>
        /// <param name="contractId">The contract to get the common export settings about. Only active staff are regarded.</param>
        /// <param name="payrollSystemType">The payroll system export definition type to query.</param>
        /// <returns>The common export configurations.</returns>
        CommonExportSettingsOfContractDto GetExportSettingsOfContract(long contractId, PayrollSystemType payrollSystemType);

        /// <summary>
        /// Gets the export definition of given <paramref name="contractId"/>.
        /// </summary>
        /// <param name="contractId">The contract to get the export definitions about. Only active staff are regarded.</param>
        /// <param name="payrollSystemType">The payroll system export definitions to query.</param>
        /// <returns>All export definition which are in context of given <paramref name="contractId"/>.</returns>
        GetCommonExportDefinitionDto GetExportDefinitionOfContract(long contractId, PayrollSystemType payrollSystemType);

        /// <summary>
        /// Sets the export definition of given <paramref name="contractId"/>.
        /// </summary>
        /// <param name="contractId">The contract to get the export definitions about. Only active staff are regarded.</param>
        /// <param name="payrollSystemType">The payroll system export definitions to set.</param>
        /// <param name="setExportDefinitionOfContractDto">The export definition to set.</param>
        void SetExportDefinitionOfContract(long contractId, PayrollSystemType payrollSystemType, SetExportDefinitionOfContractDto setExportDefinitionOfContractDto);

        /// <summary>
        /// Gets the staff ids referring to a certain export definition at given <paramref name="calendarDate"/>.
        /// </summary>
        Task<IEnumerable<long>> GetAssignedStaffIdsOfExportDefinitionAsync(long exportDefinitionId, PayrollSystemType payrollSystemType, Date calendarDate, bool? staffActivity = true, CancellationToken cancellationToken = default);
    }
}
