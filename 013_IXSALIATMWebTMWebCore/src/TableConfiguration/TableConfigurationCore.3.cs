using IXSALIA.TMWeb.TMWebCoreInterfaces.ActualStateInformation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ActualStateInformation.Parameter;
using IXSALIA.TMWeb.TMWebCoreInterfaces.AutologoutConfiguration;
using IXSALIA.TMWeb.TMWebCoreInterfaces.BalanceInfo;
using IXSALIA.TMWeb.TMWebCoreInterfaces.CCConfigurationCore;
using IXSALIA.TMWeb.TMWebCoreInterfaces.CommandPageService;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Configuration.CompanyConfigurations;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Configuration.LDAPTaskConfigurations;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Configuration.PersonUserID;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Configuration.RoundingSettings;
using IXSALIA.TMWeb.TMWebCoreInterfaces.DailyIndicators;
using IXSALIA.TMWeb.TMWebCoreInterfaces.DailyTimeValues;
using IXSALIA.TMWeb.TMWebCoreInterfaces.DailyWorkSchedule;
using IXSALIA.TMWeb.TMWebCoreInterfaces.DataManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.DataQueryCore;
using IXSALIA.TMWeb.TMWebCoreInterfaces.DataQueryCore.DataQueryDefinition;
using IXSALIA.TMWeb.TMWebCoreInterfaces.DataQueryCore.DataQueryParameterLov;
using IXSALIA.TMWeb.TMWebCoreInterfaces.DataQueryCore.DataQueryParameterValue;
using IXSALIA.TMWeb.TMWebCoreInterfaces.DataSynchronization;
using IXSALIA.TMWeb.TMWebCoreInterfaces.EmailUtils;
using IXSALIA.TMWeb.TMWebCoreInterfaces.EmployeeStatusInfo;
using IXSALIA.TMWeb.TMWebCoreInterfaces.EmployeeVariableColumns;
using IXSALIA.TMWeb.TMWebCoreInterfaces.EMSchedulerCore;
using IXSALIA.TMWeb.TMWebCoreInterfaces.EMSchedulerCore.EventDefinition;
using IXSALIA.TMWeb.TMWebCoreInterfaces.EMSchedulerCore.EventExecution;
using IXSALIA.TMWeb.TMWebCoreInterfaces.EMSchedulerCore.EventResponsibility;
using IXSALIA.TMWeb.TMWebCoreInterfaces.EMSchedulerCore.PlanTransaction;
using IXSALIA.TMWeb.TMWebCoreInterfaces.EquipmentCore;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ExternalEmployeeSetting;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ExternalSystem;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ExternalSystemTranslation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Favorites;
using IXSALIA.TMWeb.TMWebCoreInterfaces.FixedAccountCorrection;
using IXSALIA.TMWeb.TMWebCoreInterfaces.FixedAccountCorrection.FixedAccountCorrectionEntity;
using IXSALIA.TMWeb.TMWebCoreInterfaces.HealthInformation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.HolidayTimeAccountCorrection;
using IXSALIA.TMWeb.TMWebCoreInterfaces.HTMLFormsProcessing;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ImportGeneralization;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ImportQueueAccess;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Interface;
using IXSALIA.TMWeb.TMWebCoreInterfaces.InterfaceUserManagementCore;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Lizenz;
using IXSALIA.TMWeb.TMWebCoreInterfaces.LogOnDetailInformation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.LogOnInformation;
using IXSALIA.TMWeb.TMWebCoreInterfaces.MasterDataInterface;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Notification;
using IXSALIA.TMWeb.TMWebCoreInterfaces.OlapQueryParameters;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Option;
using IXSALIA.TMWeb.TMWebCoreInterfaces.OrganizationUnitStatusInfo;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ProfileMapping;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ReminderDisplaying;
using IXSALIA.TMWeb.TMWebCoreInterfaces.RolesSystemCore;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SAPSynchronization.AbemReferenceDayWp;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SAPSynchronization.AbwAufUndLueckenSap;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SAPSynchronization.AttLeistungSap;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SAPSynchronization.BAABatchUpdate;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SAPSynchronization.EmployeeLeaveRest;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SAPSynchronization.EmpSapPersonnelNo;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SAPSynchronization.LgaArtenMapSap;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SAPSynchronization.SapLeistungMapping;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SAPSynchronization.TariffInfoMapping;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Task;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Transmission;
using IXSALIA.TMWeb.TMWebCoreInterfaces.UserSettingPage;
using IXSALIA.TMWeb.TMWebCoreInterfaces.VacationTimeAccountCorrection;
using IXSALIA.TMWeb.TMWebCoreInterfaces.VariableTimeAccountCorrection;
using IXSALIA.TMWeb.TMWebCoreInterfaces.VariableTimeAccountCorrection.VariableTimeAccountCorrectionEntity;
using IXSALIA.TMWeb.TMWebCoreInterfaces.WebClientConfigurationCore;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ActualStateInformation;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Authentication;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.BalanceInfo;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.CancellationManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.CommandPageAccessor;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Configuration.EMaileventActionParameterization;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Configuration.RoundingSettings;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.DailyIndicators;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.DailyTimeValues;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.DataManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.DataManagement.DataAccessConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.DataQuery.DataQueryDefinition;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.DataQuery.DataQueryParameterLov;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.DataQuery.DataQueryParameterValue;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.DataSynchronization;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.EmailUtils;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.EmployeeCentricData;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.EmployeeVariableColumns;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.EMSchedulerCore;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.EMSchedulerCore.EventDefinition;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.EMSchedulerCore.EventExecution;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.EMSchedulerCore.EventResponsibility;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.EMSchedulerCore.PlanTransaction;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.EquipmentCore;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Error;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ExternalEmployeeSetting;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ExternalSystem;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Favorites;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.FixedAccountCorrection;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.HolidayTimeAccountCorrection;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.HTMLFormsProcessing;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Import;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ImportGeneralization;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ImportQueueAccess;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Interface;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.InterfaceUserManagement;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Lizenz;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.LogOnDetailInformation;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.LogOnInformation;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.OlapQueryParameters;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Option;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.PersonUserID;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ProfileMapping;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.ReminderDisplaying;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Roles;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.SAPSynchronization.AbemReferenceDayWp;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.SAPSynchronization.AbwAufUndLueckenSap;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.SAPSynchronization.AttLeistungSap;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.SAPSynchronization.BAABatchUpdate;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.SAPSynchronization.EmployeeLeaveRest;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.SAPSynchronization.EmpSapPersonnelNo;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.SAPSynchronization.LgaArtenMapSap;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.SAPSynchronization.SapLeistungMapping;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.SAPSynchronization.TariffInfoMapping;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Task;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Transmission;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.UserSettingPage;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.VacationTimeAccountCorrection;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.VariableTimeAccountCorrection;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.WebClientConfiguration;
using IXSALIA.TMWeb.TMWebException.ActualStateInformationException;
using IXSALIA.TMWeb.TMWebException.BalanceInfoException;
using IXSALIA.TMWeb.TMWebException.CCConfigurationException;
using IXSALIA.TMWeb.TMWebException.CommandPageDataRetrievalException;
using IXSALIA.TMWeb.TMWebException.CommandPageServiceException;
using IXSALIA.TMWeb.TMWebException.Configuration.CompanyConfigurations;
using IXSALIA.TMWeb.TMWebException.Configuration.LDAPTaskConfigurations;
using IXSALIA.TMWeb.TMWebException.Configuration.PersonUserID;
using IXSALIA.TMWeb.TMWebException.Configuration.RoundingSettings;
using IXSALIA.TMWeb.TMWebException.DailyIndicators;
using IXSALIA.TMWeb.TMWebException.DailyTimeValuesRetrievalException;
using IXSALIA.TMWeb.TMWebException.DailyWorkScheduleBase;
using IXSALIA.TMWeb.TMWebException.DataManagement;
using IXSALIA.TMWeb.TMWebException.DataNavigatorException;
using IXSALIA.TMWeb.TMWebException.DataQuery.DataQueryDefinitionException;
using IXSALIA.TMWeb.TMWebException.DataQuery.DataQueryParameterLovException;
using IXSALIA.TMWeb.TMWebException.DataQuery.DataQueryParameterValueException;
using IXSALIA.TMWeb.TMWebException.DataSynchronization;
using IXSALIA.TMWeb.TMWebException.EmailUtils;
using IXSALIA.TMWeb.TMWebException.EmployeeMasterDataRetrievalException;
using IXSALIA.TMWeb.TMWebException.EmployeeStatusInfo;
using IXSALIA.TMWeb.TMWebException.EmployeeVariableColumns;
using IXSALIA.TMWeb.TMWebException.EMSchedulerCoreException.EventDefinitionException;
using IXSALIA.TMWeb.TMWebException.EMSchedulerCoreException.EventExecutionException;
using IXSALIA.TMWeb.TMWebException.EMSchedulerCoreException.EventResponsibilityException;
using IXSALIA.TMWeb.TMWebException.EMSchedulerCoreException.PlanTransactionException;
using IXSALIA.TMWeb.TMWebException.EquipmentCore;
using IXSALIA.TMWeb.TMWebException.ExternalEmployeeSettingException;
using IXSALIA.TMWeb.TMWebException.ExternalSystemException;
using IXSALIA.TMWeb.TMWebException.ExternalSystemTranslationException;
using IXSALIA.TMWeb.TMWebException.Favorites;
using IXSALIA.TMWeb.TMWebException.FixedAccountCorrection;
using IXSALIA.TMWeb.TMWebException.HealthInformation;
using IXSALIA.TMWeb.TMWebException.HolidayTimeAccountCorrection;
using IXSALIA.TMWeb.TMWebException.HTMLFormsProcessing;
using IXSALIA.TMWeb.TMWebException.Import;
using IXSALIA.TMWeb.TMWebException.ImportGeneralization;
using IXSALIA.TMWeb.TMWebException.ImportQueueAccess;
using IXSALIA.TMWeb.TMWebException.Interface;
using IXSALIA.TMWeb.TMWebException.InterfaceBaseEntityException;
using IXSALIA.TMWeb.TMWebException.InterfaceUserManagement;
using IXSALIA.TMWeb.TMWebException.Lizenz;
using IXSALIA.TMWeb.TMWebException.LogOnDetailInformation;
using IXSALIA.TMWeb.TMWebException.LogOnInformation;
using IXSALIA.TMWeb.TMWebException.Option;
using IXSALIA.TMWeb.TMWebException.OrganizationUnitStatusInfo;
using IXSALIA.TMWeb.TMWebException.ProfileMapping;
using IXSALIA.TMWeb.TMWebException.ReminderDisplaying;
using IXSALIA.TMWeb.TMWebException.Roles;
using IXSALIA.TMWeb.TMWebException.SAPSynchronization.AbemReferenceDayWp;
using IXSALIA.TMWeb.TMWebException.SAPSynchronization.AbwAufUndLueckenSap;
using IXSALIA.TMWeb.TMWebException.SAPSynchronization.AttLeistungSap;
using IXSALIA.TMWeb.TMWebException.SAPSynchronization.BAABatchUpdate;
using IXSALIA.TMWeb.TMWebException.SAPSynchronization.EmployeeLeaveRest;
using IXSALIA.TMWeb.TMWebException.SAPSynchronization.EmpSapPersonnelNo;
using IXSALIA.TMWeb.TMWebException.SAPSynchronization.LgaArtenMapSap;
using IXSALIA.TMWeb.TMWebException.SAPSynchronization.SapLeistungMapping;
using IXSALIA.TMWeb.TMWebException.SAPSynchronization.TariffInfoMapping;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebException.Task;
using IXSALIA.TMWeb.TMWebException.Transmission;
using IXSALIA.TMWeb.TMWebException.UserSettingPage;
using IXSALIA.TMWeb.TMWebException.VacationTimeAccountCorrection;
using IXSALIA.TMWeb.TMWebException.VariableTimeAccountCorrection;
using IXSALIA.TMWeb.TMWebException.WebClientConfigurationCore;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebUtils.AssemblyUtilities;
using IXSALIA.TMWeb.TMWebUtils.RemotingUtilities;
using IXSALIA.TMWeb.TMWebUtils.RemotingUtilities.ContextProvider;
using IXSALIA.TMWeb.TMWebUtils.RemotingUtilities.Remoting;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
    using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    /// <summary>
    /// Bietet Funktionen zum Abruf von definierten Tabellenansichtskonfigurationen.
    /// </summary>
    public partial class TableConfigurationCore
        : ITableConfigurationCore
    {
        #region Holiday Account

        /// <summary>
        ///     Liefert das Tabellenkonfiurationobjekt der Mitarbeiterkonteneintragsliste für Festzeitkonto.
        /// </summary>
        /// <param name="cancellationToken">Zum Abbrechen des Vorgangs.</param>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForFixedTimeAccountCorrectionListAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            // The table type is read three times below (Table, Sortable and the layout key), so it
            // is held in one local to keep those three uses in step. Changing it here moves the
            // whole default layout to another table.
            TableType tableType = TableType.FixedTimeAccountCorrectionList;
            // The awaits in this initializer run one after another in source order, so the sort
            // column is resolved first and then the columns from position 0 to 4. If any lookup
            // throws, or the token cancels it, no configuration object is returned.
            TableViewConfigurationDto result
                = new TableViewConfigurationDto
                {
                    Table = tableType,
                    SortStatus = new TableSortStatusDto
                    {
                        Sortable = this.IsTableTypeSortable(tableType),
                        Descending = true,
                        SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_FromValue), cancellationToken)
                    },
                    InformationConfiguration = new List<TableInformationConfigurationDto>
                    {
                        new TableInformationConfigurationDto
                        {
                            // Positions are 0 to 4 with no gaps, and all columns are visible. The
                            // sort column FromValue is also listed at position 2, so the column
                            // the list is sorted by is shown in the middle of the table. Removing
                            // it from this list would leave the sort on a column the user cannot
                            // see.
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_TimeAccountDefinitionId), cancellationToken),
                            Position = 0,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_AttributValueId), cancellationToken),
                            Position = 1,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_FromValue), cancellationToken),
                            Position = 2,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_TimeUnit), cancellationToken),
                            Position = 3,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedTimeAccountCorrectionList_Value), cancellationToken),
                            Position = 4,
                            Visible = true
                        }
                    }
                };
            // A new object is built on every call, so callers may change the returned layout
            // without affecting later defaults.
            return result;
        }

        /// <summary>
        ///     Liefert das Tabellenkonfiurationobjekt der Mitarbeiterkonteneintragsliste für Urlaubskonto.
        /// </summary>
        /// <param name="cancellationToken">Zum Abbrechen des Vorgangs.</param>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForHolidayTimeAccountCorrectionListAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            // Same shape as the fixed time account layout. The only difference is position 1,
            // which uses RemarkId where the fixed list uses AttributValueId.
            TableType tableType = TableType.HolidayTimeAccountCorrectionList;
            // The sort key is resolved in its own lookup, separately from the same key in the
            // column list. Both must name the same key, or the default sort will point at a column
            // that is not listed.
            TableViewConfigurationDto result
                = new TableViewConfigurationDto
                {
                    Table = tableType,
                    SortStatus = new TableSortStatusDto
                    {
                        Sortable = this.IsTableTypeSortable(tableType),
                        Descending = true,
                        SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_FromValue), cancellationToken)
                    },
                    InformationConfiguration = new List<TableInformationConfigurationDto>
                    {
                        new TableInformationConfigurationDto
                        {
                            // The column order is account definition, remark, from value, time
                            // unit and value. The sort column FromValue again sits at position 2.
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_TimeAccountDefinitionId), cancellationToken),
                            Position = 0,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_RemarkId), cancellationToken),
                            Position = 1,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_FromValue), cancellationToken),
                            Position = 2,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_TimeUnit), cancellationToken),
                            Position = 3,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.HolidayTimeAccountCorrectionList_Value), cancellationToken),
                            Position = 4,
                            Visible = true
                        }
                    }
                };
            // As with the other defaults, this returns a fresh instance that callers may change.
            return result;
        }

        /// <summary>
        ///     Liefert das Tabellenkonfiurationobjekt der Mitarbeiterkonteneintragsliste für Saldenkorrekturzeitkonto.
        /// </summary>
        /// <param name="cancellationToken">Zum Abbrechen des Vorgangs.</param>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForAutoVariableTimeAccountCorrectionListAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            // This method uses TableType.VariableTimeAccountCorrectionList, and all keys below
            // carry the VariableTimeAccountCorrectionList prefix. Any settings stored for that
            // table type apply to the layout built here.
            TableType tableType = TableType.VariableTimeAccountCorrectionList;
            // Here the sort is on BookingDateTime, not on a from value, so the newest booking is
            // listed first.
            TableViewConfigurationDto result
                = new TableViewConfigurationDto
                {
                    Table = tableType,
                    SortStatus = new TableSortStatusDto
                    {
                        Sortable = this.IsTableTypeSortable(tableType),
                        Descending = true,
                        SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_BookingDateTime), cancellationToken)
                    },
                    InformationConfiguration = new List<TableInformationConfigurationDto>
                    {
                        new TableInformationConfigurationDto
                        {
                            // The column order is reason, booking user, booking date and time,
                            // value date and time value. BookingDateTime is both the sort column
                            // and the column at position 2.
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_AbsAccountReason), cancellationToken),
                            Position = 0,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_BookingUser), cancellationToken),
                            Position = 1,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_BookingDateTime), cancellationToken),
                            Position = 2,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_RelValueDate), cancellationToken),
                            Position = 3,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.VariableTimeAccountCorrectionList_RelTimeValue), cancellationToken),
                            Position = 4,
                            Visible = true
                        }
                    }
                };
            // As with the other defaults, this returns a fresh instance that callers may change.
            return result;
        }

        /// <summary>
        ///     Liefert das Tabellenkonfiurationobjekt der Mitarbeiterkonteneintragsliste für automatische Festzeitkontokorrekturen.
        /// </summary>
        /// <param name="cancellationToken">Zum Abbrechen des Vorgangs.</param>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForAutoFixedTimeAccountCorrectionListAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            // The keys below use the FixedAccountCorrectionList prefix, not the
            // FixedTimeAccountCorrectionList prefix used by the fixed time account layout. The two
            // layouts therefore resolve different column descriptions.
            TableType tableType = TableType.AutoFixedTimeAccountCorrectionList;
            // The sort is descending on ValueDateTime, which also appears as a column at position
            // 2. The sort key and that column entry must name the same key.
            TableViewConfigurationDto result
                = new TableViewConfigurationDto
                {
                    Table = tableType,
                    SortStatus = new TableSortStatusDto
                    {
                        Sortable = this.IsTableTypeSortable(tableType),
                        Descending = true,
                        SortedTableInformation = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_ValueDateTime), cancellationToken)
                    },
                    InformationConfiguration = new List<TableInformationConfigurationDto>
                    {
                        new TableInformationConfigurationDto
                        {
                            // The column order is account type, attribute, value date and time,
                            // time unit and amount. The positions follow the list order, from 0 to
                            // 4.
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_TimeAccountType), cancellationToken),
                            Position = 0,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_TimeAccountAttribut), cancellationToken),
                            Position = 1,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_ValueDateTime), cancellationToken),
                            Position = 2,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_TimeUnit), cancellationToken),
                            Position = 3,
                            Visible = true
                        },
                        new TableInformationConfigurationDto
                        {
                            InformationDescription = await GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.FixedAccountCorrectionList_Amount), cancellationToken),
                            Position = 4,
                            Visible = true
                        }
                    }
                };
            // As with the other defaults, this returns a fresh instance that callers may change.
            return result;
        }

        #endregion Holiday Account
    }
}
