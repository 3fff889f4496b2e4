/*
 * Builds the default column layouts for three evaluation tables and reports which information keys
 * each table type may use. GetPredefinedTableViewConfigurationAsync picks one of three private
 * builders by TableType. Each builder asks the data accessor for one column description at a time
 * and gives each a fixed position and visibility. The credited-time and working-day builders then
 * add one hidden column per premium definition or absence cause, keyed by its Id. The absence and
 * premium cores are held as Lazy values, so each is created only when the builder that uses it
 * runs. The two extension methods throw for every table type.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Absence;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core
{
    /// <summary>
    /// Implements the evaluation-distribution variant of the table configuration core. It keeps no
    /// mutable state of its own: each call builds a new TableViewConfigurationDto, so callers may
    /// change the result without affecting later calls.
    /// </summary>
    public class TableConfigurationCoreForEvaluationDistributionModule : ITableConfigurationCoreForEvaluationDistributionModuleBase
    {
        /// <summary>
        /// Source of every fixed column description. Each builder awaits it once per fixed column,
        /// plus one more time for the sort column.
        /// </summary>
        private readonly ITableConfigurationDataAccessor tableConfigurationDataAccessor;
        /// <summary>
        /// Wrapped in Lazy, so the absence cause core is built on the first read of
        /// AbsenceCauseCore. Only the working-day list builder reads it.
        /// </summary>
        private readonly Lazy<IAbsenceCauseCore> lazyAbsenceCauseCore;
        /// <summary>
        /// Wrapped in Lazy in the same way. Only the credited-time overview builder reads
        /// PremiumDefinitionCore, so building the other layouts never creates this core.
        /// </summary>
        private readonly Lazy<IPremiumDefinitionCore> lazyPremiumDefinitionCore;
        /// <summary>
        /// Reading Value creates the core on first access, and Lazy reuses that instance for later
        /// reads.
        /// </summary>
        private IAbsenceCauseCore AbsenceCauseCore => lazyAbsenceCauseCore.Value;
        private IPremiumDefinitionCore PremiumDefinitionCore => lazyPremiumDefinitionCore.Value;

        /// <summary>
        /// Stores the dependencies and resolves neither Lazy here. Neither core is built until a
        /// builder that needs it runs, and there are no null checks, so a missing argument only
        /// shows up when it is first used.
        /// </summary>
        public TableConfigurationCoreForEvaluationDistributionModule(ITableConfigurationDataAccessor tableConfigurationDataAccessor,
            Lazy<IAbsenceCauseCore> lazyAbsenceCauseCore,
            Lazy<IPremiumDefinitionCore> lazyPremiumDefinitionCore)
        {
            this.tableConfigurationDataAccessor = tableConfigurationDataAccessor;
            this.lazyAbsenceCauseCore = lazyAbsenceCauseCore;
            this.lazyPremiumDefinitionCore = lazyPremiumDefinitionCore;
        }

        /// <summary>
        /// Routes the request by table type, and the chosen builder returns a freshly built layout.
        /// WorkingDayProtocolList is accepted by GetPossibleInformationKeys but has no predefined
        /// layout here, so it falls through to the exception like any other unlisted type.
        /// </summary>
        public async Task<TableViewConfigurationDto> GetPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default)
        {
            if (tableType == TableType.CreditedTimeOverviewList)
            {
                return await GetDefaultTableViewConfigurationForCreditedTimeOverviewListAsync(cancellationToken);
            }

            if (tableType == TableType.TimeAccountTrendList)
            {
                return await GetDefaultTableViewConfigurationForTimeAccountTrendListAsync(cancellationToken);
            }

            if (tableType == TableType.WorkingDayListList)
            {
                return await GetDefaultTableViewConfigurationForWorkingDayListAsync(cancellationToken);
            }

            // Any table type not matched above ends here. Because the method is async, the
            // exception reaches the caller through the returned task rather than at the call
            // itself.
            throw new TableConfigurationTableTypeIsNotSupportedException();
        }

        /// <summary>
        /// Builds the credited-time overview layout: 20 fixed columns at positions 0 to 19,
        /// followed by one hidden column per premium definition. The awaits inside the object
        /// initializer run one after another in the order written, and every accessor call receives
        /// the same cancellation token. A cancellation or accessor failure therefore stops the
        /// build before any result is returned.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForCreditedTimeOverviewListAsync(CancellationToken cancellationToken = default)
        {
            var tableType = TableType.CreditedTimeOverviewList;

            // The sort status sorts ascending on the sorting-date description. IsTableTypeSortable
            // currently returns true, so Sortable is always set. The sort description is fetched
            // by its own accessor call, separate from the one used for the first column, even
            // though both use the same key.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_SortingDate), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Positions count up from 0 with no gaps. The premium loop below relies on
                        // this, because it uses the current list count as the next position. If a
                        // fixed entry is inserted or removed, the positions must stay contiguous,
                        // or the dynamic columns will collide with or skip a slot.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_SortingDate), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_Date), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverviewStaff), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverviewStaffNumber), cancellationToken),
                        Position = 3,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_AccountingDistributionCauseCaption), cancellationToken),
                        Position = 4,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_AccountingDistributionCauseIsVisibleFlag), cancellationToken),
                        Position = 5,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_AccountingDistributionCauseName), cancellationToken),
                        Position = 6,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_AccountingDistributionCauseShortName), cancellationToken),
                        Position = 7,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_CalendarDayState), cancellationToken),
                        Position = 8,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_TotalCreditedTime), cancellationToken),
                        Position = 9,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_TotalCreditedTimePerDay), cancellationToken),
                        Position = 10,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_AnyDeviation), cancellationToken),
                        Position = 11,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_DeviationFromPlannedShiftTime), cancellationToken),
                        Position = 12,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_CreditedOvertime), cancellationToken),
                        Position = 13,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_PerformanceTime), cancellationToken),
                        Position = 14,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_CreditedTimeAccountChange), cancellationToken),
                        Position = 15,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_CreditedTimeAccountCarryOver), cancellationToken),
                        Position = 16,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_ShiftPlanVariantKind), cancellationToken),
                        Position = 17,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_PlannedShiftTime), cancellationToken),
                        Position = 18,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.CreditedTimeOverview_LegacyPeriodId), cancellationToken),
                        Position = 19,
                        Visible = true
                    }
                }
            };

            // Calls the premium definition core with true and the caller's token. This is the
            // first read of the Lazy, so the core is created here. Each definition returned
            // becomes one extra column. An empty result leaves just the 20 fixed columns. The
            // returned definitions are used as they come: duplicates are not filtered, so repeated
            // Ids would give repeated key and SubKey pairs.
            foreach (var premiumDefinition in (await PremiumDefinitionCore.GetPremiumDefinitionsAsync(true, cancellationToken)))
            {
                // The description here is built locally with only its Definition set, not fetched
                // from the data accessor, so its other members keep their default values. The
                // column shares one key for all premiums and is told apart by SubKey, the premium
                // definition's Id.
                tableViewConfiguration.InformationConfiguration.Add(new TableInformationConfigurationDto
                {
                    InformationDescription = new TableInformationDescriptionDto
                    {
                        Definition = new TableInformationDefinitionDto
                        {
                            Key = TableInformationKey.CreditedTimeOverviewTotalPremiumOfPremiumDefinitions,
                            SubKey = premiumDefinition.Id
                        }
                    },
                    Position = tableViewConfiguration.InformationConfiguration.Count(),
                    Visible = false
                });
            }

            // Returns the layout with the fixed columns first and the premium columns after them,
            // in the order the premium core returned them.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Builds the time-account trend layout: 17 fixed columns at positions 0 to 16 and no
        /// dynamic columns. This builder touches neither Lazy core, so requesting this table never
        /// creates the absence or premium core. Accessor calls run in sequence with the shared
        /// cancellation token, as in the other builders.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForTimeAccountTrendListAsync(CancellationToken cancellationToken = default)
        {
            var tableType = TableType.TimeAccountTrendList;

            // Sorts ascending on the trend's sorting-date description, fetched separately from the
            // matching first column below.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_SortingDate), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // Every column is visible except the last two, positions 15 and 16, which
                        // start hidden. Because no columns are appended afterwards, the last
                        // position is always 16 and the list always holds exactly 17 entries.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_SortingDate), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_Day), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_DayOfWeek), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_WorkflowStatus), cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_AccountingDistributionCaption), cancellationToken),
                        Position = 4,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_ShiftPlanVariant), cancellationToken),
                        Position = 5,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_PlannedShiftTime), cancellationToken),
                        Position = 6,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_ChangedShiftPlanQuantifier), cancellationToken),
                        Position = 7,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_ChangedShiftPlanIndicator), cancellationToken),
                        Position = 8,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_ShiftCode), cancellationToken),
                        Position = 9,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_ShiftName), cancellationToken),
                        Position = 10,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_DayQualifier), cancellationToken),
                        Position = 11,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_DayQualification), cancellationToken),
                        Position = 12,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_DeviationFromFTEAccountTime), cancellationToken),
                        Position = 13,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_FTEAccountEvaluationInformation), cancellationToken),
                        Position = 14,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_FullTimeEquivalentTimeAccountId), cancellationToken),
                        Position = 15,
                        Visible = false
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.TimeAccountTrend_FullTimeEquivalentTimeAccountName), cancellationToken),
                        Position = 16,
                        Visible = false
                    }
                }
            };

            // Returns the fixed 17-column layout unchanged.
            return tableViewConfiguration;
        }

        /// <summary>
        /// Builds the working-day list layout: 5 fixed, visible columns at positions 0 to 4, then
        /// one hidden column per absence cause. Reading AbsenceCauseCore here is the only place the
        /// absence core is created.
        /// </summary>
        private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForWorkingDayListAsync(CancellationToken cancellationToken = default)
        {
            var tableType = TableType.WorkingDayListList;

            // Sorts ascending on the date description, which uses the same key as the position 0
            // column but is fetched by a separate accessor call.
            var tableViewConfiguration = new TableViewConfigurationDto
            {
                Table = tableType,
                SortStatus = new TableSortStatusDto
                {
                    Sortable = IsTableTypeSortable(tableType),
                    Descending = false,
                    SortedTableInformation = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkingDayList_Date), cancellationToken)
                },
                InformationConfiguration = new List<TableInformationConfigurationDto>
                {
                    new TableInformationConfigurationDto
                    {
                        // The fixed positions 0 to 4 must stay contiguous, because the absence
                        // cause loop below continues numbering from the list count.
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkingDayList_Date), cancellationToken),
                        Position = 0,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkingDayListStaff), cancellationToken),
                        Position = 1,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkingDayListStaffNumber), cancellationToken),
                        Position = 2,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkingDayList_AccountingDistributionCauseCaption), cancellationToken),
                        Position = 3,
                        Visible = true
                    },
                    new TableInformationConfigurationDto
                    {
                        InformationDescription = await tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(new TableInformationDefinitionDto(TableInformationKey.WorkingDayList_AccountingDistributionCauseShortName), cancellationToken),
                        Position = 4,
                        Visible = true
                    }
                }
            };

            // Calls the absence cause core with true and the caller's token. Each cause returned
            // adds one column, and an empty result leaves only the five fixed columns. The causes
            // are not deduplicated.
            foreach (var absenceCause in (await AbsenceCauseCore.GetAbsenceCausesAsync(true, cancellationToken)))
            {
                // As with the premium columns, the description is built locally with only its
                // Definition set. All of these columns share
                // WorkingDayList_AbsenceTimeOfAbsenceCause as their key and are told apart by
                // SubKey, the cause's Id.
                tableViewConfiguration.InformationConfiguration.Add(new TableInformationConfigurationDto
                {
                    InformationDescription = new TableInformationDescriptionDto
                    {
                        Definition = new TableInformationDefinitionDto
                        {
                            Key = TableInformationKey.WorkingDayList_AbsenceTimeOfAbsenceCause,
                            SubKey = absenceCause.Id
                        }
                    },
                    Position = tableViewConfiguration.InformationConfiguration.Count(),
                    Visible = false
                });
            }

            // Returns the five fixed columns followed by the absence cause columns, in the order
            // the absence core returned them.
            return tableViewConfiguration;
        }

        /// <summary>
        /// This method is not async, so the exception is thrown directly at the call for every
        /// table type, rather than stored in a returned task. Callers that await it will still see
        /// the exception, but one that only stores the task never receives a task at all.
        /// </summary>
        public Task<IEnumerable<TableInformationConfigurationDto>> GetExtensionForPredefinedTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default)
        {
            // Thrown for every table type, including the three that have predefined layouts.
            throw new TableConfigurationTableTypeIsNotSupportedException();
        }

        /// <summary>
        /// Maps each supported table type to a name prefix and passes that prefix to
        /// EnumUtils.GetValuesStartingWith over TableInformationKey. Unlike
        /// GetPredefinedTableViewConfigurationAsync, this method also handles
        /// WorkingDayProtocolList. It returns synchronously.
        /// </summary>
        public IEnumerable<TableInformationKey> GetPossibleInformationKeys(TableType tableType)
        {
            if (tableType == TableType.CreditedTimeOverviewList)
            {
                // The prefix has no trailing underscore, so it is the leading part of both key
                // name forms used in this file, such as CreditedTimeOverview_Date and
                // CreditedTimeOverviewStaff. It also covers
                // CreditedTimeOverviewTotalPremiumOfPremiumDefinitions, the key used by the
                // premium columns.
                return EnumUtils.GetValuesStartingWith<TableInformationKey>("CreditedTimeOverview");
            }

            if (tableType == TableType.TimeAccountTrendList)
            {
                // Uses the prefix for the trend table. It is the leading part of every
                // TimeAccountTrend_ key used in the trend layout above.
                return EnumUtils.GetValuesStartingWith<TableInformationKey>("TimeAccountTrend");
            }

            if (tableType == TableType.WorkingDayListList)
            {
                // "WorkingDayList" is the leading part of WorkingDayList_Date, of
                // WorkingDayListStaff and WorkingDayListStaffNumber, and of
                // WorkingDayList_AbsenceTimeOfAbsenceCause, the key used by the dynamic absence
                // columns.
                return EnumUtils.GetValuesStartingWith<TableInformationKey>("WorkingDayList");
            }

            // The protocol table is handled only in this method. Asking for its predefined layout
            // throws instead.
            if (tableType == TableType.WorkingDayProtocolList)
            {
                return EnumUtils.GetValuesStartingWith<TableInformationKey>("WorkingDayProtocol");
            }

            // Any table type not matched above throws here, synchronously, since the method is not
            // async.
            throw new TableConfigurationTableTypeIsNotSupportedException();
        }

        /// <summary>
        /// Throws for every table type, so this module adds no extension keys beyond those from
        /// GetPossibleInformationKeys.
        /// </summary>
        public IEnumerable<TableInformationKey> GetExtensionForPossibleInformationKeys(TableType tableType)
        {
            throw new TableConfigurationTableTypeIsNotSupportedException();
        }

        /// <summary>
        /// Ignores its argument and reports every table type as sortable. All three builders use it
        /// to set Sortable, so every predefined layout comes back sortable. Changing this return
        /// value changes all three layouts at once.
        /// </summary>
        public bool IsTableTypeSortable(TableType tableType)
        {
            return true;
        }
    }
}
