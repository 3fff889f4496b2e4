/*
 * Builds the default column layouts for two tables: the time account list and the time balance
 * list. Each method creates a view configuration for its table type. It attaches an empty column
 * list and then fills it by awaiting one description lookup per column key, in display order. The
 * time account layout sets explicit positions and a default ascending sort on the staff column.
 * The time balance layout leaves positions to the shared add helper, sets no default sort column
 * and inserts one hidden column per premium definition before its last column.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    public partial class TableConfigurationCore : ITableConfigurationCore
    {

        /// <summary>
        /// Returns 18 columns with positions 0 through 17, in the same order they are added. All
        /// are visible except 15 (premium payout method) and 17 (maximum positive carry-over). Each
        /// description lookup is awaited one after another, so the cancellation token is checked
        /// across the calls in order rather than in parallel.
        /// </summary>
        async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForTimeAccountListListAsync(CancellationToken cancellationToken = default)
        {

            var table = TableType.TimeAccountListList;
            var tableViewConfiguration = new TableViewConfigurationDto() { Table = table };

            // The default sort is ascending on the staff key, the same key as column 0, so a fresh
            // view opens ordered by employee. Whether sorting is actually offered still depends on
            // what IsTableTypeSortable reports for this table type.
            tableViewConfiguration.SortStatus = new TableSortStatusDto()
            {
                Sortable = IsTableTypeSortable(table),
                Descending = false,
                SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListStaff), cancellationToken)
            };

            // The list is attached to the configuration before it is filled; every Add below
            // mutates this same instance, so the returned DTO sees all entries.
            var informationConfigurations = new List<TableInformationConfigurationDto>();
            tableViewConfiguration.InformationConfiguration = informationConfigurations;

            // Position is written by hand on every entry here, so inserting a column in the middle
            // means renumbering every later Position to keep the sequence 0..17 gapless and
            // matching the list order.
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListStaff), cancellationToken), Position = 0, Visible = true }); //Employee
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListStaffNumber), cancellationToken), Position = 1, Visible = true }); //PersonnelNumber
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListValidityPeriod), cancellationToken), Position = 2, Visible = true }); //ValidityPeriod
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListTimeAccountRule), cancellationToken), Position = 3, Visible = true }); //TimeAccountRule
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListDescription), cancellationToken), Position = 4, Visible = true }); //Description
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListValidity), cancellationToken), Position = 5, Visible = true }); //Validity
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListAccount), cancellationToken), Position = 6, Visible = true }); //Account
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListUnit), cancellationToken), Position = 7, Visible = true }); //Unit

            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListTransferBasis), cancellationToken), Position = 8, Visible = true }); //TransferBasis

            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListPaymentTransferMethod), cancellationToken), Position = 9, Visible = true }); //PaymentTransferMethod
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListPaymentTransferTrigger), cancellationToken), Position = 10, Visible = true }); //PaymentTransferTrigger

            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListFlextimePayoutMethod), cancellationToken), Position = 11, Visible = true }); //FlextimePayoutMethod
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListFlextimePayoutTrigger), cancellationToken), Position = 12, Visible = true }); //FlextimePayoutTrigger

            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListOvertimePayoutMethod), cancellationToken), Position = 13, Visible = true }); //OvertimePayoutMethod
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListOvertimePayoutTrigger), cancellationToken), Position = 14, Visible = true }); //OvertimePayoutTrigger

            // Hidden by default, unlike its neighbouring payout method and trigger columns; it
            // stays in the list so a user can switch it on.
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListPremiumPayoutMethod), cancellationToken), Position = 15, Visible = false }); //PremiumPayoutMethod

            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListCarryoverPlan), cancellationToken), Position = 16, Visible = true }); //CarryoverPlan
            // Last entry, index 17, also hidden by default; a new column appended after it would
            // take Position 18.
            informationConfigurations.Add(new TableInformationConfigurationDto() { InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountListMaxPositiveCarryOver), cancellationToken), Position = 17, Visible = false }); //MaxPositiveCarryOver

            return tableViewConfiguration;
        }

        /// <summary>
        /// The table is built in the same way as the time account layout, but every entry goes
        /// through AddInformationConfiguration, which receives only the list, the description and
        /// the visibility flag and no position. The final length depends on the premium definitions
        /// at call time: 20 fixed columns, then one per premium, then the transfer target account.
        /// With 3 premiums that gives 24 entries, and the transfer target account column is the
        /// 24th.
        /// </summary>
        async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForTimeBalanceListListAsync(CancellationToken cancellationToken = default)
        {
            // The list is created before the configuration so the object initializer can hand the
            // same instance to InformationConfiguration; the helper calls below fill it in place.
            var informationConfigurations = new List<TableInformationConfigurationDto>();

            var table = TableType.TimeBalanceList;
            // SortedTableInformation is left null here, so unlike the time account layout there is
            // no default sort column, even when IsTableTypeSortable reports the table as sortable.
            var tableViewConfiguration = new TableViewConfigurationDto()
            {
                Table = table,
                SortStatus = new TableSortStatusDto()
                {
                    Sortable = IsTableTypeSortable(table),
                    Descending = false,
                    SortedTableInformation = null
                },
                InformationConfiguration = informationConfigurations
            };

            // The order of these calls is the column order; moving a line moves the column.
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListEmployee), cancellationToken), true); //Employee
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListPersonnelNumber), cancellationToken), true); //PersonnelNumber
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListAccountDate), cancellationToken), true); //AccountDate
            // Hidden by default; it sits among visible columns, so users see employee, number,
            // date and detailed balance first.
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListPaymentOrTransferPlanAssignment), cancellationToken), false); //PaymentOrTransferPlanAssignment
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListDetailedBalance), cancellationToken), true); //DetailedBalance

            // Two employee text fields followed by six employee number fields, all visible by
            // default; the numbering in the keys matches the call order.
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListEmployeeVariousFields1), cancellationToken), true); //EmployeeVariousFields1
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListEmployeeVariousFields2), cancellationToken), true); //EmployeeVariousFields2

            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListEmployeeNumberField1), cancellationToken), true); //EmployeeNumberField1
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListEmployeeNumberField2), cancellationToken), true); //EmployeeNumberField2
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListEmployeeNumberField3), cancellationToken), true); //EmployeeNumberField3
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListEmployeeNumberField4), cancellationToken), true); //EmployeeNumberField4
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListEmployeeNumberField5), cancellationToken), true); //EmployeeNumberField5
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListEmployeeNumberField6), cancellationToken), true); //EmployeeNumberField6

            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListValidityPeriod), cancellationToken), true); //ValidityPeriod
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListTimeAccountRule), cancellationToken), true); //TimeAccountRule
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListDescription), cancellationToken), true); //Description
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListValidity), cancellationToken), true); //Validity

            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListAccount), cancellationToken), true); //Account
            // Unit and transfer basis are hidden by default, whereas the time account layout shows
            // both.
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListUnit), cancellationToken), false); //Unit
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListTransferBasis), cancellationToken), false); //TransferBasis

            // Premium
            var premiums = await GetOrderedPremiumDefinitionsAsync(cancellationToken);
            // The premium definitions are materialised with ToList before iterating; the lambda
            // does no awaiting, so these entries are added synchronously in the order
            // GetOrderedPremiumDefinitionsAsync returns. With no premium definitions no column is
            // added here and the transfer target account directly follows transfer basis.
            premiums.ToList().ForEach(premiumDefinition =>
            {
                // The description is built directly instead of through
                // GetTableInformationDescriptionAsync, so it carries only the definition: one
                // shared premium key plus SubKey set to the definition's Id, which tells the
                // per-premium columns apart. Other description fields stay at their defaults, and
                // every premium column starts hidden.
                AddInformationConfiguration(informationConfigurations, new TableInformationDescriptionDto { Definition = new TableInformationDefinitionDto { Key = TableInformationKey.TimeBalanceListPremiumOfPremiumDefinition, SubKey = premiumDefinition.Id } }, false); //Premium
            });

            // Always the last column, added after the premium loop, so its index shifts with the
            // number of premium definitions.
            AddInformationConfiguration(informationConfigurations, await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeBalanceListTransferTargetAccount), cancellationToken), true); //TransferTargetAccountID

            // The returned configuration holds the list filled above; nothing copies it, so
            // callers receive the same list instance.
            return tableViewConfiguration;
        }
    }
}
