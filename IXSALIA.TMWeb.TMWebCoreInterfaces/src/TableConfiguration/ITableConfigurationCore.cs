/*
 * Contract for table view and print configurations at three levels, each keyed by TableType: per
 * user, a customer default, and a predefined configuration. Getters and savers exist for both the
 * view and print forms. The user-level ones take a user id or a user DTO; the default and
 * predefined ones take only the table type. Synchronous helpers list the information keys a table
 * type allows, validate a configuration, report sortability, and adjust a configuration against a
 * predefined one.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration {
    public interface ITableConfigurationCore {
        // Get table configuration
        Task<UserTableViewConfigurationDto> GetTableViewConfigurationAsync(long userId, TableType tableType, CancellationToken cancellationToken = default);
        Task<TableViewConfigurationDto> GetDefaultCustomerTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default);
        Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default);
        Task<UserTablePrintConfigurationDto> GetTablePrintConfigurationAsync(long userId, TableType tableType, CancellationToken cancellationToken = default);
        Task<TablePrintConfigurationDto> GetDefaultCustomerTablePrintConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default);
        Task<TablePrintConfigurationDto> GetPredefinedTablePrintConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default);

        // Save table configuration
        Task<UserTableViewConfigurationDto> SaveTableViewConfigurationOfUserAsync(UserTableViewConfigurationDto tableConfiguration, CancellationToken cancellationToken = default);
        Task<TableViewConfigurationDto> SaveDefaultTableViewConfigurationAsync(TableViewConfigurationDto tableConfiguration, CancellationToken cancellationToken = default);
        Task<UserTablePrintConfigurationDto> SaveTablePrintConfigurationOfUserAsync(UserTablePrintConfigurationDto tableConfiguration, CancellationToken cancellationToken = default);
        Task<TablePrintConfigurationDto> SaveDefaultTablePrintConfigurationAsync(TablePrintConfigurationDto tableConfiguration, CancellationToken cancellationToken = default);

        // Information description
        Task<TableInformationDescriptionDto> GetTableInformationDescriptionAsync(TableInformationDefinitionDto tableInformationDefinition, CancellationToken cancellationToken = default);

        // Table type
        IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType);
        /// <summary>
        /// Validation is synchronous and works on the base TableConfigurationDto, so it needs no
        /// table-type lookup through an awaited call.
        /// </summary>
        bool IsTableConfigurationValid(TableConfigurationDto tableConfigurationDto);
        bool IsTableTypeSortable(TableType tableType);

        Task<bool> AdjustTableViewConfigurationAsync(TableViewConfigurationDto tableViewConfigurationToAdjust, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes the predefined configuration explicitly, whereas the async view variant above
        /// takes only the configuration to adjust; both return a bool.
        /// </summary>
        bool AdjustTableConfiguration(TableConfigurationDto tableConfigurationToAdjust, TableConfigurationDto predefinedTableConfiguration);
    }
}
