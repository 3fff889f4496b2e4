/*
 * Table configuration contract for a distribution module base. It provides the predefined view
 * configuration, the possible information keys and sortability per table type. Separate methods
 * return extensions to the predefined view and to the key list.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration {
    public interface ITableConfigurationCoreForDistributionModuleBase {
        Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default);
        Task<IEnumerable<TableInformationConfigurationDto>> GetExtensionForPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default);
        IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType);
        IEnumerable<TableInformationKey> GetExtensionForPossibleInformationKeys(TableType tableType);
        bool IsTableTypeSortable(TableType tableType);
    }
}
