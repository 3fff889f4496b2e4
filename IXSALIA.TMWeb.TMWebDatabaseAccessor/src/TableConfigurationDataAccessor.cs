/*
 * Reads and stores table layouts for view and print: one per user and table, plus one shared
 * default per table. Each save follows the same path: it loads the stored entity or adds a new
 * one, creates a sort status if none exists, and replaces every column entry with entries built
 * from the DTO. It then saves and reloads the result through the matching Get method, so callers
 * get back what the database now holds. Column descriptions are shared rows keyed by key and
 * subkey; GetOrCreateTableInformationDescription reuses them or adds them, and the sort status
 * resolves its sorted column the same way.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class TableConfigurationDataAccessor : BaseDataAccessor, ITableConfigurationDataAccessor
    {
        public TableConfigurationDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        /// <summary>
        /// Returns null when the user has no stored view layout for this table, so callers can tell
        /// that apart from an empty layout.
        /// </summary>
        public async Task<UserTableViewConfigurationDto> GetTableViewConfigurationAsync(long userId,
            TableType tableType, CancellationToken cancellationToken = default)
        {
            var tableViewConfigurationEntity = await Entities.FullUserTableViewConfiguration
                .FirstOrDefaultAsync(tc => tc.User_Id == userId && tc.Table == tableType, cancellationToken);

            return tableViewConfigurationEntity?.ParseToUserTableViewConfigurationDto();
        }

        /// <summary>
        /// Returns null when no default exists for the table.
        /// </summary>
        public async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationAsync(
            TableType tableType, CancellationToken cancellationToken = default)
        {
            var tableViewConfigurationEntity = await Entities.DefaultFullTableViewConfiguration
                .FirstOrDefaultAsync(tc => tc.Table == tableType, cancellationToken);

            return tableViewConfigurationEntity?.ParseToTableViewConfigurationDto();
        }

        public async Task<UserTablePrintConfigurationDto> GetTablePrintConfigurationAsync(long userId,
            TableType tableType, CancellationToken cancellationToken = default)
        {
            var tablePrintConfigurationEntity = await Entities.FullUserTablePrintConfiguration
                .FirstOrDefaultAsync(tc => tc.User_Id == userId && tc.Table == tableType, cancellationToken);

            return tablePrintConfigurationEntity?.ParseToUserTablePrintConfigurationDto();
        }

        /// <summary>
        /// Synchronous, and uses SingleOrDefault, so it throws if more than one default print row
        /// exists for the table, where the other Get methods take the first match.
        /// </summary>
        public TablePrintConfigurationDto GetDefaultTablePrintConfiguration(TableType tableType)
        {
            var tablePrintConfigurationEntity = Entities.DefaultFullTablePrintConfiguration
                .SingleOrDefault(tc => tc.Table == tableType);

            return tablePrintConfigurationEntity?.ParseToTablePrintConfigurationDto();
        }

        /// <summary>
        /// The static semaphore lets only one call of this method run at a time across all accessor
        /// instances in the process.
        /// </summary>
        public async Task<UserTableViewConfigurationDto> SaveTableViewConfigurationOfUserAsync(
            UserTableViewConfigurationDto tableConfiguration, CancellationToken cancellationToken = default)
        {
            await _locker.WaitAsync(cancellationToken);
            try
            {
                UserTableViewConfiguration savedUserTableViewConfiguration =
                    Entities.FullUserTableViewConfiguration
                        .FirstOrDefault(t => t.User_Id == tableConfiguration.UserId &&
                                             t.Table == tableConfiguration.TableViewConfiguration.Table);

                // A new row needs an existing user: First throws if no user has this id, before
                // anything is saved.
                if (savedUserTableViewConfiguration == null)
                {
                    savedUserTableViewConfiguration = new UserTableViewConfiguration
                    {
                        Table = tableConfiguration.TableViewConfiguration.Table,
                        User_Id = tableConfiguration.UserId,
                        User = Entities.User.First(u => u.Id == tableConfiguration.UserId)
                    };
                    Entities.UserTableViewConfiguration.Add(savedUserTableViewConfiguration);
                }

                if (savedUserTableViewConfiguration.SortStatus == null)
                {
                    savedUserTableViewConfiguration.SortStatus = new TableSortStatus();
                }

                SetTableSortStatus(savedUserTableViewConfiguration.SortStatus,
                    tableConfiguration.TableViewConfiguration.SortStatus);

                // The old entries are marked for deletion before Clear empties the collection;
                // clearing first would leave nothing here to remove.
                Entities.TableInformationConfiguration.RemoveRange(
                    savedUserTableViewConfiguration.InformationConfiguration);

                savedUserTableViewConfiguration.InformationConfiguration.Clear();
                // Each entry looks up or creates its description while the loop runs, so two
                // entries with the same key and subkey in one request share one description.
                foreach (var tableInformation in tableConfiguration.TableViewConfiguration.InformationConfiguration
                    .Select(tableInformationConfigurationDto =>
                        new TableInformationConfiguration
                        {
                            Visible = tableInformationConfigurationDto.Visible,
                            InformationDescription =
                                GetOrCreateTableInformationDescription(
                                    tableInformationConfigurationDto.InformationDescription.Definition),
                            Position = tableInformationConfigurationDto.Position
                        }))
                {
                    savedUserTableViewConfiguration.InformationConfiguration.Add(tableInformation);
                }

                // The new entries, and any new descriptions, are written in this single save.
                await Entities.SaveChangesAsync(cancellationToken);

                // Reloads through the Get method so the returned DTO reflects the saved rows
                // rather than the input.
                return await GetTableViewConfigurationAsync(tableConfiguration.UserId,
                    tableConfiguration.TableViewConfiguration.Table, cancellationToken);
            }
            finally
            {
                _locker.Release();
            }
        }

        /// <summary>
        /// Does the same as the view save, but without taking the semaphore.
        /// </summary>
        public async Task<UserTablePrintConfigurationDto> SaveTablePrintConfigurationOfUserAsync(
            UserTablePrintConfigurationDto tableConfiguration, CancellationToken cancellationToken = default)
        {
            UserTablePrintConfiguration savedUserTablePrintConfiguration =
                await Entities.FullUserTablePrintConfiguration.FirstOrDefaultAsync(t =>
                    t.User_Id == tableConfiguration.UserId &&
                    t.Table == tableConfiguration.TablePrintConfiguration.Table);

            if (savedUserTablePrintConfiguration == null)
            {
                savedUserTablePrintConfiguration = new UserTablePrintConfiguration
                {
                    Table = tableConfiguration.TablePrintConfiguration.Table,
                    User_Id = tableConfiguration.UserId,
                    User = Entities.User.First(u => u.Id == tableConfiguration.UserId)
                };
                Entities.UserTablePrintConfiguration.Add(savedUserTablePrintConfiguration);
            }

            if (savedUserTablePrintConfiguration.SortStatus == null)
            {
                savedUserTablePrintConfiguration.SortStatus = new TableSortStatus();
            }

            SetTableSortStatus(savedUserTablePrintConfiguration.SortStatus,
                tableConfiguration.TablePrintConfiguration.SortStatus);

            Entities.TableInformationConfiguration.RemoveRange(
                savedUserTablePrintConfiguration.InformationConfiguration);

            savedUserTablePrintConfiguration.InformationConfiguration.Clear();
            // ToList builds every new entry, and runs every description lookup, before any entry
            // is added to the collection.
            foreach (var tableInformation in tableConfiguration.TablePrintConfiguration.InformationConfiguration
                .Select(tableInformationConfigurationDto =>
                    new TableInformationConfiguration
                    {
                        Visible = tableInformationConfigurationDto.Visible,
                        InformationDescription =
                            GetOrCreateTableInformationDescription(tableInformationConfigurationDto
                                .InformationDescription.Definition),
                        Position = tableInformationConfigurationDto.Position
                    }).ToList())
            {
                savedUserTablePrintConfiguration.InformationConfiguration.Add(tableInformation);
            }

            await Entities.SaveChangesAsync(cancellationToken);
            return await GetTablePrintConfigurationAsync(tableConfiguration.UserId,
                tableConfiguration.TablePrintConfiguration.Table, cancellationToken);
        }

        /// <summary>
        /// Default layouts have no user, so only the table type identifies the row, and a missing
        /// one is created without a user lookup.
        /// </summary>
        public async Task<TableViewConfigurationDto> SaveDefaultTableViewConfigurationAsync(
            TableViewConfigurationDto tableConfiguration, CancellationToken cancellationToken = default)
        {
            DefaultTableViewConfiguration savedDefaultUserTableViewConfiguration =
                await Entities.DefaultFullTableViewConfiguration.FirstOrDefaultAsync(t =>
                    t.Table == tableConfiguration.Table, cancellationToken);

            if (savedDefaultUserTableViewConfiguration == null)
            {
                savedDefaultUserTableViewConfiguration = new DefaultTableViewConfiguration
                {
                    Table = tableConfiguration.Table
                };
                Entities.DefaultTableViewConfiguration.Add(savedDefaultUserTableViewConfiguration);
            }

            if (savedDefaultUserTableViewConfiguration.SortStatus == null)
            {
                savedDefaultUserTableViewConfiguration.SortStatus = new TableSortStatus();
            }

            SetTableSortStatus(savedDefaultUserTableViewConfiguration.SortStatus,
                tableConfiguration.SortStatus);

            Entities.TableInformationConfiguration.RemoveRange(
                savedDefaultUserTableViewConfiguration.InformationConfiguration);

            savedDefaultUserTableViewConfiguration.InformationConfiguration.Clear();
            foreach (var tableInformation in tableConfiguration.InformationConfiguration
                .Select(tableInformationConfigurationDto =>
                    new TableInformationConfiguration
                    {
                        Visible = tableInformationConfigurationDto.Visible,
                        InformationDescription =
                            GetOrCreateTableInformationDescription(tableInformationConfigurationDto
                                .InformationDescription.Definition),
                        Position = tableInformationConfigurationDto.Position
                    }))
            {
                savedDefaultUserTableViewConfiguration.InformationConfiguration.Add(tableInformation);
            }

            await Entities.SaveChangesAsync(cancellationToken);

            return await GetDefaultTableViewConfigurationAsync(
                tableConfiguration.Table, cancellationToken);
        }

        /// <summary>
        /// Unlike the other saves, the result is read back through the synchronous
        /// GetDefaultTablePrintConfiguration.
        /// </summary>
        public async Task<TablePrintConfigurationDto> SaveDefaultTablePrintConfigurationAsync(
            TablePrintConfigurationDto tableConfiguration, CancellationToken cancellationToken = default)
        {
            DefaultTablePrintConfiguration savedDefaultUserTablePrintConfiguration =
                await Entities.DefaultFullTablePrintConfiguration.FirstOrDefaultAsync(t =>
                    t.Table == tableConfiguration.Table, cancellationToken);

            if (savedDefaultUserTablePrintConfiguration == null)
            {
                savedDefaultUserTablePrintConfiguration = new DefaultTablePrintConfiguration
                {
                    Table = tableConfiguration.Table
                };
                Entities.DefaultTablePrintConfiguration.Add(savedDefaultUserTablePrintConfiguration);
            }

            if (savedDefaultUserTablePrintConfiguration.SortStatus == null)
            {
                savedDefaultUserTablePrintConfiguration.SortStatus = new TableSortStatus();
            }

            SetTableSortStatus(savedDefaultUserTablePrintConfiguration.SortStatus,
                tableConfiguration.SortStatus);

            Entities.TableInformationConfiguration.RemoveRange(
                savedDefaultUserTablePrintConfiguration.InformationConfiguration);

            savedDefaultUserTablePrintConfiguration.InformationConfiguration.Clear();
            foreach (var tableInformation in tableConfiguration.InformationConfiguration
                .Select(tableInformationConfigurationDto =>
                    new TableInformationConfiguration
                    {
                        Visible = tableInformationConfigurationDto.Visible,
                        InformationDescription =
                            GetOrCreateTableInformationDescription(tableInformationConfigurationDto
                                .InformationDescription.Definition),
                        Position = tableInformationConfigurationDto.Position
                    }))
            {
                savedDefaultUserTablePrintConfiguration.InformationConfiguration.Add(tableInformation);
            }

            await Entities.SaveChangesAsync(cancellationToken);
            return GetDefaultTablePrintConfiguration(tableConfiguration.Table);
        }

        /// <summary>
        /// Only a sortable DTO overwrites Descending and the sorted column. A non-sortable one sets
        /// Sortable to false and leaves both as they were. For example, a stored descending sort on
        /// column A, saved with Sortable false, keeps Descending true and column A.
        /// </summary>
        private void SetTableSortStatus(TableSortStatus tableSortStatusEntity,
            TableSortStatusDto tableSortStatusDto)
        {
            if (tableSortStatusDto.Sortable)
            {
                tableSortStatusEntity.Sortable = tableSortStatusDto.Sortable;
                tableSortStatusEntity.Descending = tableSortStatusDto.Descending;
                tableSortStatusEntity.SortedInfoDescription =
                    GetOrCreateTableInformationDescription(tableSortStatusDto);
            }
            else
            {
                tableSortStatusEntity.Sortable = false;
            }
        }

        private TableInformationDescription GetOrCreateTableInformationDescription(
            TableInformationDefinitionDto tableInformationDefinition)
        {
            return GetOrCreateTableInformationDescription(tableInformationDefinition.Key,
                tableInformationDefinition.SubKey);
        }

        /// <summary>
        /// Takes the sorted column from SortedTableInformation.Definition, so that must be set
        /// whenever Sortable is true.
        /// </summary>
        private TableInformationDescription GetOrCreateTableInformationDescription(
            TableSortStatusDto tableSortStatusDto)
        {
            return GetOrCreateTableInformationDescription(tableSortStatusDto.SortedTableInformation.Definition.Key,
                tableSortStatusDto.SortedTableInformation.Definition.SubKey);
        }

        /// <summary>
        /// The key and subkey pair is the identity of a description across all saves here.
        /// </summary>
        private TableInformationDescription GetOrCreateTableInformationDescription(TableInformationKey tableInformationKey,
            long subKey)
        {
            // SingleOrDefault throws if two descriptions share a key and subkey, so that pair must
            // stay unique. A description that does not exist yet is added to the context, so later
            // lookups before the save reuse it.
            return Entities.TableInformationDescription.Local.SingleOrDefault(t =>
                       t.Key == tableInformationKey && t.SubKey == subKey) ??
                   Entities.TableInformationDescription.SingleOrDefault(t =>
                       t.Key == tableInformationKey && t.SubKey == subKey) ??
                   Entities.TableInformationDescription.Add(
                       new TableInformationDescription(tableInformationKey, subKey));
        }

        /// <summary>
        /// With no subkey set, the lookup matches on key alone and has no ordering. If several
        /// descriptions share the key, any of them may be returned. Returns null when nothing
        /// matches.
        /// </summary>
        public async Task<TableInformationDescriptionDto> GetTableInformationDescriptionAsync(
            TableInformationDefinitionDto tableInformationDefinition, CancellationToken cancellationToken = default)
        {
            TableInformationDescription tableInformationDescription;

            if (tableInformationDefinition.IsSubKeySet)
            {
                tableInformationDescription =
                    await Entities.TableInformationDescription.FirstOrDefaultAsync(
                        desc => desc.Key == tableInformationDefinition.Key &&
                                desc.SubKey == tableInformationDefinition.SubKey, cancellationToken);
            }
            else
            {
                tableInformationDescription =
                    await Entities.TableInformationDescription.FirstOrDefaultAsync(
                        desc => desc.Key == tableInformationDefinition.Key, cancellationToken);
            }

            return tableInformationDescription?.ParseToTableInformationDescriptionDto();
        }

        /// <summary>
        /// FirstAsync throws if no description has this key and subkey, so deleting a missing one
        /// fails instead of doing nothing.
        /// </summary>
        public async Task DeleteTableInformationDescriptionAsync(TableInformationDescriptionDto
            tableInformationDescription, CancellationToken cancellationToken = default)
        {
            var savedTableInformationDescription =
                await Entities.TableInformationDescription.FirstAsync(t =>
                    t.Key == tableInformationDescription.Definition.Key &&
                    t.SubKey == tableInformationDescription.Definition.SubKey, cancellationToken);
            Entities.TableInformationDescription.Remove(savedTableInformationDescription);
            await Entities.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Static, with a count of one, so it is shared by every instance and admits one holder at
        /// a time.
        /// </summary>
        private static readonly SemaphoreSlim _locker = new SemaphoreSlim(1);
    }
}
