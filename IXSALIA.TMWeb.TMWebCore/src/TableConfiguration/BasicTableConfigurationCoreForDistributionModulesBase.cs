/*
 * Gives fallback table-configuration behaviour for distribution modules that define no tables of
 * their own. No table type is supported for predefined views or possible information keys, so
 * those calls throw. Extension lookups add nothing and return empty results, and every table type
 * is reported as sortable.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    /// <summary>
    /// A single instance can be used wherever any of these eight interfaces is expected, and each
    /// member behaves the same whichever interface it is reached through.
    /// </summary>
    public class BasicTableConfigurationCoreForDistributionModulesBase : ITableConfigurationCoreForEvaluationDistributionModuleBase, ITableConfigurationCoreForDistributionModuleBase, ITableConfigurationCoreForBossDistributionModuleBase, ITableConfigurationCoreForStaffGroupingDistributionModuleBase, ITableConfigurationCoreForAppRestrictionDistributionModuleBase, ITableConfigurationCoreForPayrollSystemExportDistributionModuleBase, ITableConfigurationCoreForWorkflowDistributionModuleBase, ITableConfigurationCoreForShiftDistributionModuleBase
    {
        public BasicTableConfigurationCoreForDistributionModulesBase()
        {
        }

        /// <summary>
        /// The exception is thrown synchronously instead of being returned in a faulted task, so it
        /// surfaces at the call itself, before any await.
        /// </summary>
        public Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default)
        {
            throw new TableConfigurationTableTypeIsNotSupportedException();
        }

        /// <summary>
        /// Returns an already-completed task holding an empty sequence, so merging these extensions
        /// adds no entries and raises no error.
        /// </summary>
        public Task<IEnumerable<TableInformationConfigurationDto>> GetExtensionForPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(Enumerable.Empty<TableInformationConfigurationDto>());
        }

        public IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType)
        {
            // Thrown for every tableType value.
            throw new TableConfigurationTableTypeIsNotSupportedException();
        }

        public IEnumerable<TableInformationKey> GetExtensionForPossibleInformationKeys(TableType tableType)
        {
            return Enumerable.Empty<TableInformationKey>();
        }

        public bool IsTableTypeSortable(TableType tableType)
        {
            // tableType is ignored.
            return true;
        }
    }
}
