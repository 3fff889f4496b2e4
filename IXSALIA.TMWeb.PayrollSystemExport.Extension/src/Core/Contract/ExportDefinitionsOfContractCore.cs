/*
 * Reads and stores the export definition assigned to a contract for a payroll system, and finds
 * which staff a given export definition covers on a date. The lookup runs from staff IDs to their
 * working-day definitions on that date, then to the distinct contracts behind them. Each
 * contract's export definition is fetched through the data accessor. The result is the staff whose
 * contract carries the requested definition.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Contract;

public class ExportDefinitionsOfContractCore : IExportDefinitionsOfContractCore
{
    private readonly IExportDefinitionsOfContractDataAccessor exportDefinitionsOfContractDataAccessor;
    private readonly IStaffCore staffCore;
    private readonly IContractAnalysisCore contractAnalysisCore;
    public ExportDefinitionsOfContractCore(
        IExportDefinitionsOfContractDataAccessor exportDefinitionsOfContractDataAccessor,   
        IStaffCore staffCore,
        IContractAnalysisCore contractAnalysisCore)
    {
        this.exportDefinitionsOfContractDataAccessor = exportDefinitionsOfContractDataAccessor;
        this.staffCore = staffCore;
        this.contractAnalysisCore = contractAnalysisCore;
    }

    /// <summary>
    /// Returns the full per-contract settings; GetExportDefinitionOfContract below makes the same
    /// accessor call and keeps only its ExportDefinition.
    /// </summary>
    public CommonExportSettingsOfContractDto GetExportSettingsOfContract(
        long contractId, PayrollSystemType payrollSystemType) =>
        exportDefinitionsOfContractDataAccessor.GetExportDefinitionOfContract(contractId, payrollSystemType);

    public GetCommonExportDefinitionDto GetExportDefinitionOfContract(
        long contractId, PayrollSystemType payrollSystemType) =>
        exportDefinitionsOfContractDataAccessor.GetExportDefinitionOfContract(contractId, payrollSystemType).ExportDefinition;

    public void SetExportDefinitionOfContract(long contractId, PayrollSystemType payrollSystemType,
        SetExportDefinitionOfContractDto setExportDefinitionOfContractDto) =>
        exportDefinitionsOfContractDataAccessor.SetExportDefinitionOfContract(contractId, payrollSystemType,
            setExportDefinitionOfContractDto);

    /// <summary>
    /// staffActivity goes unchanged to the staff core, which decides what null, true or false
    /// select; it defaults to true.
    /// </summary>
    public async Task<IEnumerable<long>> GetAssignedStaffIdsOfExportDefinitionAsync(long exportDefinitionId, PayrollSystemType payrollSystemType, Date calendarDate,
        bool? staffActivity = true, CancellationToken cancellationToken = default)
    {
        var allStaffIds = await staffCore.GetIdsOfStaffAsync(staffActivity, cancellationToken);

        // Only definitions that are valid and have a contract are kept, so the later
        // Contract.ContractId reads never hit a null contract.
        var workingDayDefinitions =
            (await contractAnalysisCore.GetWorkingDayDefinitionsAsync(allStaffIds, calendarDate.ToDateFrame(),
                cancellationToken))
            .Where(workingDayDefinition => workingDayDefinition.IsValid && 
                                           workingDayDefinition.Contract != null)
            .ToList();

        // Distinct means each contract is looked up once, even when several staff or definitions
        // share it.
        var allRelevantContractIds = workingDayDefinitions
            .Select(workingDayDefinition => workingDayDefinition.Contract.ContractId).Distinct().ToList();

        var relevantContractIds = new List<long>();

        foreach (var contractId in allRelevantContractIds)
        {
            var exportSettings = GetExportDefinitionOfContract(contractId, payrollSystemType);

            // Contracts with no export definition for this payroll system are skipped, and so are
            // contracts assigned a different definition.
            if (exportSettings is not null && exportSettings.Id == exportDefinitionId)
            {
                relevantContractIds.Add(contractId);
            }
        }

        // Staff IDs are not de-duplicated: a staff member appears once for each kept working-day
        // definition, so two matching definitions put the ID in the list twice.
        return workingDayDefinitions.Where(workingDayDefinition =>
                relevantContractIds.Contains(workingDayDefinition.Contract.ContractId))
            .Select(workingDayDefinition => workingDayDefinition.StaffId).ToList();
    }
}
