/*
 * Declares loading and saving of table view and print layouts. Each layout has a per-user form,
 * keyed by user id and table type, and a default form keyed by table type alone. The interface
 * also reads and deletes table information descriptions.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
   /// <summary>
   /// The accessor for <see cref="TableConfiguration"/>
   /// </summary>
   public interface ITableConfigurationDataAccessor
   {
      Task<UserTableViewConfigurationDto> GetTableViewConfigurationAsync(long userId, TableType tableType, CancellationToken cancellationToken = default);
      
      Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default);

      Task<UserTablePrintConfigurationDto> GetTablePrintConfigurationAsync(long userId, TableType tableType, CancellationToken cancellationToken = default);

      /// <summary>
      /// This is the only synchronous member: the default print configuration is obtained without
      /// awaiting or a cancellation token, unlike the default view configuration.
      /// </summary>
      TablePrintConfigurationDto GetDefaultTablePrintConfiguration(TableType tableType);

      /// <summary>
      /// Save methods take and return the same DTO type, and none of them receives a separate user
      /// id argument.
      /// </summary>
      Task<UserTableViewConfigurationDto> SaveTableViewConfigurationOfUserAsync(UserTableViewConfigurationDto tableConfiguration, CancellationToken cancellationToken = default);
      
      Task<TableViewConfigurationDto> SaveDefaultTableViewConfigurationAsync(TableViewConfigurationDto tableConfiguration, CancellationToken cancellationToken = default);

      Task<UserTablePrintConfigurationDto> SaveTablePrintConfigurationOfUserAsync(UserTablePrintConfigurationDto tableConfiguration, CancellationToken cancellationToken = default);

      Task<TablePrintConfigurationDto> SaveDefaultTablePrintConfigurationAsync(TablePrintConfigurationDto tableConfiguration, CancellationToken cancellationToken = default);

      /// <summary>
      /// Looks a description up from a definition DTO. Deletion takes the description itself and
      /// returns no value.
      /// </summary>
      Task<TableInformationDescriptionDto> GetTableInformationDescriptionAsync(TableInformationDefinitionDto tableInformationDefinition, CancellationToken cancellationToken = default);

      Task DeleteTableInformationDescriptionAsync(TableInformationDescriptionDto tableInformationDescription, CancellationToken cancellationToken = default);
   }
}
