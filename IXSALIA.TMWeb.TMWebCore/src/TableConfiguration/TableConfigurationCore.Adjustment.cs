/*
 * Brings a stored table configuration back in line with a predefined one, and also holds helpers
 * for building configurations and for ordering premium definitions. AdjustTableConfiguration runs
 * four steps in a fixed order on the same mutable entry list. It drops entries whose Key/SubKey
 * pair the predefined configuration lacks, inserts the pairs it has but the stored one lacks,
 * takes over the sort status, and then repairs positions. Entries of the two configurations are
 * matched against each other by the Key and SubKey of their definition. Later steps depend on
 * earlier ones: the position repair for non-sortable tables throws unless both lists hold the same
 * pairs in equal number.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.Premium;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
    public partial class TableConfigurationCore : ITableConfigurationCore
    {
        public bool AdjustTableConfiguration(TableConfigurationDto tableConfigurationToCheck, TableConfigurationDto predefinedTableConfiguration)
        {
            CheckUtils.EnsureNotNull(new object[] { tableConfigurationToCheck, predefinedTableConfiguration });

            // The non-short-circuiting | makes all four steps run even after one reports a change.
            // Their order matters: delete and add first make the entry sets match, which the
            // non-sortable branch of the position fix requires.
            var tableConfigurationWasAdjusted = DeleteObsoleteTableInformationConfigurations(tableConfigurationToCheck, predefinedTableConfiguration) |
                                                AddMissingTableInformationConfigurations(tableConfigurationToCheck, predefinedTableConfiguration) |
                                                FixSortStatusOfTableConfiguration(tableConfigurationToCheck, predefinedTableConfiguration) |
                                                FixPositionsOfTableConfiguration(tableConfigurationToCheck, predefinedTableConfiguration);

            return tableConfigurationWasAdjusted;
        }

        /// <summary>
        /// Removes every stored entry whose Key/SubKey pair is absent from the predefined
        /// configuration and returns whether anything was removed. Positions of the remaining
        /// entries are not renumbered here, so gaps can remain until the position fix runs.
        /// </summary>
        private bool DeleteObsoleteTableInformationConfigurations(TableConfigurationDto tableConfigurationToCheck, TableConfigurationDto predefinedTableConfiguration)
        {
            CheckUtils.EnsureNotNull(new object[] { tableConfigurationToCheck, predefinedTableConfiguration });

            var informationConfigurationsToDelete = new List<TableInformationConfigurationDto>();

            foreach (var singleInformationConfigurationToCheck in tableConfigurationToCheck.InformationConfiguration)
            {
                var singleInformationConfigurationIsObsolete = !predefinedTableConfiguration.InformationConfiguration.Any(icOfPredefinedConfiguration => icOfPredefinedConfiguration.InformationDescription.Definition.Key == singleInformationConfigurationToCheck.InformationDescription.Definition.Key
                    && icOfPredefinedConfiguration.InformationDescription.Definition.SubKey == singleInformationConfigurationToCheck.InformationDescription.Definition.SubKey);

                if (singleInformationConfigurationIsObsolete)
                {
                    // Matches are only collected while looping, because removing from the list
                    // being enumerated would break the foreach.
                    informationConfigurationsToDelete.Add(singleInformationConfigurationToCheck);
                }
            }

            tableConfigurationToCheck.InformationConfiguration.RemoveRange(informationConfigurationsToDelete);

            return informationConfigurationsToDelete.Any();
        }

        /// <summary>
        /// Inserts a clone of each predefined entry whose Key/SubKey pair is missing, placing it
        /// right after its predefined predecessor. Example: stored A(0), C(1) with predefined A, B,
        /// C gives A(0), B(1), C(2).
        /// </summary>
        private bool AddMissingTableInformationConfigurations(TableConfigurationDto tableConfigurationToCheck, TableConfigurationDto predefinedTableConfiguration)
        {
            CheckUtils.EnsureNotNull(new object[] { tableConfigurationToCheck, predefinedTableConfiguration });

            var insertionNecessary = false;

            // Each predefined entry forms its own group, so entries are visited in list order.
            // Each predefined entry is checked on its own Key and SubKey.
            foreach (var informationConfigurationGroup in predefinedTableConfiguration.InformationConfiguration.Select(x => new[] { x }))
            {
                foreach (var predefinedTableInformationConfiguration in informationConfigurationGroup)
                {
                    if (!tableConfigurationToCheck.InformationConfiguration.Any(x => x.InformationDescription.Definition.Key == predefinedTableInformationConfiguration.InformationDescription.Definition.Key && x.InformationDescription.Definition.SubKey == predefinedTableInformationConfiguration.InformationDescription.Definition.SubKey))
                    {
                        var indexOfPredefinedTableInformationConfigurationInPredefinedTableConfiguration = predefinedTableConfiguration.InformationConfiguration.IndexOf(predefinedTableInformationConfiguration);

                        int indexForInsertionPreviousToAdding;
                        int positionOfInsertedInformationConfiguration;

                        // Because predefined entries are visited in list order, the predecessor is
                        // either already stored or was inserted on an earlier pass. Single still
                        // throws if that pair occurs zero or more than one time in the stored
                        // list.
                        if (indexOfPredefinedTableInformationConfigurationInPredefinedTableConfiguration > 0)
                        {
                            var predecessorOfPredefinedTableInformationConfiguration = predefinedTableConfiguration.InformationConfiguration
                                .ElementAt(indexOfPredefinedTableInformationConfigurationInPredefinedTableConfiguration - 1);

                            var destinationElement = tableConfigurationToCheck.InformationConfiguration
                                                       .Single(informationConfiguration => informationConfiguration.InformationDescription.Definition.Key == predecessorOfPredefinedTableInformationConfiguration.InformationDescription.Definition.Key &&
                                                                                           informationConfiguration.InformationDescription.Definition.SubKey == predecessorOfPredefinedTableInformationConfiguration.InformationDescription.Definition.SubKey);

                            indexForInsertionPreviousToAdding = tableConfigurationToCheck.InformationConfiguration.IndexOf(destinationElement) + 1;
                            // The new entry takes the slot right after the predecessor's position,
                            // not after its list index. The two can differ when positions have
                            // gaps or the list is unsorted.
                            positionOfInsertedInformationConfiguration = destinationElement.Position + 1;
                        }
                        else
                        {
                            // The first predefined entry goes to the front with position 0, so
                            // every stored entry is shifted by one below.
                            indexForInsertionPreviousToAdding = 0;
                            positionOfInsertedInformationConfiguration = 0;
                        }

                        var informationConfigurationToAdd = predefinedTableInformationConfiguration.Clone();

                        // Every entry at or behind the new position moves up by one so the
                        // inserted entry gets a free slot. This runs before the insert, so the
                        // clone itself is not shifted.
                        foreach (var informationConfigurationToCheck in tableConfigurationToCheck.InformationConfiguration.Where(x => x.Position >= positionOfInsertedInformationConfiguration))
                        {
                            informationConfigurationToCheck.Position++;
                        }

                        tableConfigurationToCheck.InformationConfiguration.Insert(indexForInsertionPreviousToAdding, informationConfigurationToAdd);

                        insertionNecessary = true;
                    }
                }
            }

            return insertionNecessary;
        }

        /// <summary>
        /// Copies the predefined SortStatus and returns true unless two things hold: at least one
        /// stored entry shares a Key/SubKey pair with the predefined list, and both Sortable flags
        /// already agree. If no pair is shared, including when either list is empty, the status is
        /// assigned and true is returned even when the flags are equal.
        /// </summary>
        private bool FixSortStatusOfTableConfiguration(TableConfigurationDto tableConfigurationToCheck, TableConfigurationDto predefinedTableConfiguration)
        {
            CheckUtils.EnsureNotNull(new object[] { tableConfigurationToCheck, predefinedTableConfiguration });

            var predefinedInformationConfigurationDefinitions = predefinedTableConfiguration.InformationConfiguration
                .Select(informationConfiguration => informationConfiguration.InformationDescription.Definition)
                .ToList();

            var sortableStatusMustBeFix = tableConfigurationToCheck.InformationConfiguration
                .Select(informationConfigurationToCheck => informationConfigurationToCheck.InformationDescription.Definition)
                .Any(informationDefinitionToCheck => predefinedInformationConfigurationDefinitions.Any(predefinedInformationConfigurationDefinition =>
                           predefinedInformationConfigurationDefinition.Key == informationDefinitionToCheck.Key && predefinedInformationConfigurationDefinition.SubKey == informationDefinitionToCheck.SubKey));

            var currentSortableStatusIsTrue = tableConfigurationToCheck.SortStatus.Sortable == predefinedTableConfiguration.SortStatus.Sortable;

            if (sortableStatusMustBeFix && currentSortableStatusIsTrue)
            {
                return false;
            }
            
            // This assigns the predefined SortStatus object itself; no new instance is built here.
            tableConfigurationToCheck.SortStatus = predefinedTableConfiguration.SortStatus;
            
            return true;
        }

        /// <summary>
        /// For sortable tables, the list is reordered by position and renumbered to 0..n-1.
        /// Otherwise, the predefined positions are forced onto the matching stored entries. Returns
        /// whether any position changed.
        /// </summary>
        private bool FixPositionsOfTableConfiguration(TableConfigurationDto tableConfigurationToAdjust, TableConfigurationDto predefinedTableConfiguration)
        {
            CheckUtils.EnsureNotNull(new object[] { tableConfigurationToAdjust, predefinedTableConfiguration });

            var positionsCorrected = false;

            if (tableConfigurationToAdjust.SortStatus.Sortable)
            {
                // The list property is replaced by a new sorted list, so list order follows
                // position order afterwards. Example: positions 0, 2, 5 become 0, 1, 2, and the
                // method reports a change.
                tableConfigurationToAdjust.InformationConfiguration = tableConfigurationToAdjust.InformationConfiguration.OrderBy(x => x.Position).ToList();

                for (var index = 0; index < tableConfigurationToAdjust.InformationConfiguration.Count; ++index)
                {
                    if (tableConfigurationToAdjust.InformationConfiguration[index].Position == index)
                        continue;

                    positionsCorrected = true;

                    tableConfigurationToAdjust.InformationConfiguration[index].Position = index;
                }
            }
            else
            {
                // Enforcing predefined positions needs a one-to-one match: every predefined pair
                // must be stored and the counts must be equal. Otherwise some entries would keep
                // stale positions or go unmatched.
                var checkRequirementsOfEnforcingPositions = predefinedTableConfiguration.InformationConfiguration.All(predefinedInformationConfiguration =>
                    tableConfigurationToAdjust.InformationConfiguration.Any(informationConfigurationToAdjust => predefinedInformationConfiguration.InformationDescription.Definition.Key == informationConfigurationToAdjust.InformationDescription.Definition.Key &&
                                                                      predefinedInformationConfiguration.InformationDescription.Definition.SubKey == informationConfigurationToAdjust.InformationDescription.Definition.SubKey)) &&
                                                           predefinedTableConfiguration.InformationConfiguration.Count() == tableConfigurationToAdjust.InformationConfiguration.Count();

                if (!checkRequirementsOfEnforcingPositions)
                {
                    throw new InvalidOperationException("cannot enforce positions of predefined table configuration");
                }

                // Only Position values are copied; the list order itself is left as it is in this
                // branch.
                foreach (var predefinedInformationConfiguration in predefinedTableConfiguration.InformationConfiguration)
                {
                    var matchingInformationConfiguration = tableConfigurationToAdjust.InformationConfiguration
                        .Single(informationConfigurationToAdjust => informationConfigurationToAdjust.InformationDescription.Definition.Key == predefinedInformationConfiguration.InformationDescription.Definition.Key &&
                                                                    informationConfigurationToAdjust.InformationDescription.Definition.SubKey == predefinedInformationConfiguration.InformationDescription.Definition.SubKey);

                    if (matchingInformationConfiguration.Position != predefinedInformationConfiguration.Position)
                    {
                        positionsCorrected = true;

                        matchingInformationConfiguration.Position = predefinedInformationConfiguration.Position;
                    }
                }
            }

            return positionsCorrected;
        }

        /// <summary>
        /// True only for TimeBalanceList and OrderItemTable; every other table type gives false.
        /// </summary>
        private bool IsTableTypeReferringToAnyTableInformationDefinitionWithSubKeys(TableType tableType)
        {
            if (tableType == TableType.TimeBalanceList || tableType == TableType.OrderItemTable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Orders by premium type as OvertimePremium, PeriodDependentPremium,
        /// WorkingDayTotalTimePremium, HolidayPremium, then by Name within a type. The result is a
        /// deferred query, so the comparer runs only when the caller enumerates it.
        /// </summary>
        private async Task<IOrderedEnumerable<MinimumPremiumDefinitionDto>> GetOrderedPremiumDefinitionsAsync(CancellationToken cancellationToken = default)
        {
            var premiumDefinitions = await PremiumDefinitionCore.GetMinimumPremiumDefinitionsAsync(true, cancellationToken);

            return premiumDefinitions
                .OrderBy(x => x.PremiumType, Comparer<PremiumType>.Create((first, second) =>
                {
                    if (first == second)
                    {
                        return 0;
                    }

                    if (first == PremiumType.OvertimePremium)
                    {
                        return -1;
                    }

                    if (second == PremiumType.OvertimePremium)
                    {
                        return 1;
                    }

                    if (first == PremiumType.PeriodDependentPremium)
                    {
                        return -1;
                    }

                    if (second == PremiumType.PeriodDependentPremium)
                    {
                        return 1;
                    }

                    if (first == PremiumType.WorkingDayTotalTimePremium)
                    {
                        return -1;
                    }

                    if (second == PremiumType.WorkingDayTotalTimePremium)
                    {
                        return 1;
                    }

                    if (first == PremiumType.HolidayPremium)
                    {
                        return -1;
                    }

                    if (second == PremiumType.HolidayPremium)
                    {
                        return 1;
                    }

                    // This is reached only when two different types outside the four ranked ones
                    // are compared. Any ranked type wins before this point, so a single unranked
                    // type sorts after all ranked ones without throwing.
                    throw new NotSupportedException();
                }))
                .ThenBy(x => x.Name);
        }

        /// <summary>
        /// Appends a new entry with Position set to the list's current count. Example: a list of 3
        /// entries gets an entry at position 3, which keeps positions 0..n-1 contiguous if they
        /// already were.
        /// </summary>
        private static void AddInformationConfiguration(IList<TableInformationConfigurationDto> informationConfigurations, TableInformationDescriptionDto tableInformationDescription, bool isVisible)
        {
            CheckUtils.EnsureNotNull(new object[] { informationConfigurations, tableInformationDescription });

            var informationConfiguration = new TableInformationConfigurationDto
            {
                InformationDescription = tableInformationDescription,
                Visible = isVisible,
                Position = informationConfigurations.Count
            };

            informationConfigurations.Add(informationConfiguration);
        }
    }
}
