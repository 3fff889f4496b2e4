/*
 * Adds the app-restriction module's extension data to table configuration. It contributes one
 * visible column, whose description is read through the injected data accessor, and one
 * information key for the user list. The three base configuration members throw for every table
 * type, so only the two extension members return data.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;


namespace IXSALIA.TMWeb.TMWebAppRestriction.Extension.Core
{
    public class
        TableConfigurationCoreForAppRestrictionDistributionModule :
        ITableConfigurationCoreForAppRestrictionDistributionModuleBase
    {
        /// <summary>
        /// Injected through the constructor; it is the only source of the column description.
        /// </summary>
        private readonly ITableConfigurationDataAccessor tableConfigurationDataAccessor;

        public TableConfigurationCoreForAppRestrictionDistributionModule(
            ITableConfigurationDataAccessor tableConfigurationDataAccessor)
        {
            this.tableConfigurationDataAccessor = tableConfigurationDataAccessor;
        }

        public async Task<IEnumerable<TableInformationConfigurationDto>> GetExtensionForPredefinedTableViewConfigurationAsync(
            TableType tableType,
            CancellationToken cancellationToken = default)
        {
            // The tableType argument is not consulted here, so every table type gets the same
            // single entry with Visible set to true.
            var informationAppRestriction = new TableInformationConfigurationDto
            {
                InformationDescription = await tableConfigurationDataAccessor
                    .GetTableInformationDescriptionAsync(
                        new TableInformationDefinitionDto(TableInformationKey.UserIsAllowedToUseApp), cancellationToken),
                Visible = true
            };

            return new[] { informationAppRestriction };
        }

        public IEnumerable<TableInformationKey> GetExtensionForPossibleInformationKeys(TableType tableType)
        {
            // Only UserList yields a key; any other table type ends in NotSupportedException
            // rather than an empty sequence.
            if (tableType == TableType.UserList)
                return new[] { TableInformationKey.UserIsAllowedToUseApp };

            throw new NotSupportedException();
        }

        public Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(TableType tableType,
            CancellationToken cancellationToken = default)
        {
            // These base members throw for every table type, so this module exposes no predefined
            // view, key list or sortability of its own.
            throw new TableConfigurationTableTypeIsNotSupportedException();
        }

        public IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType)
        {
            throw new TableConfigurationTableTypeIsNotSupportedException();
        }

        public bool IsTableTypeSortable(TableType tableType)
        {
            throw new TableConfigurationTableTypeIsNotSupportedException();
        }
    }
}
