/*
 * Supplies the premium module's additional working-day evaluation result columns for staff data
 * export documents. The public method builds a fresh list and appends the columns produced by a
 * private helper. The helper asks the injected premium definition core for its definitions and
 * turns each one into a column of the premium definition type, keyed by that definition's ID. The
 * injected core, set once in the constructor, is the only shared state.
 */
#region NAMESPACES

using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Export.StaffData;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.StaffDataExport;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace IXSALIA.TMWeb.TMWebPremium.Extension.Core
{
    /// <summary>
    /// Represents the concrete implementation of <see cref="IStaffInfoDocumentConfigurationCoreForDistributionModule"/>.
    /// </summary>
    public class StaffInfoDocumentConfigurationCoreForPremiumDistributionModule : IStaffInfoDocumentConfigurationCoreForDistributionModule
    {

        #region FIELDS

        #region SERVICES

        /// <summary>
        /// Read by the helper on every column request and never reassigned after construction.
        /// </summary>
        private readonly IPremiumDefinitionCore premiumDefinitionCore;

        #endregion

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructs an instance of type <see cref="StaffInfoDocumentConfigurationCoreForPremiumDistributionModule"/>.
        /// </summary>
        /// <param name="premiumDefinitionCore">An instance of type <see cref="IPremiumDefinitionCore"/>.</param>
        public StaffInfoDocumentConfigurationCoreForPremiumDistributionModule(
            IPremiumDefinitionCore premiumDefinitionCore)
        {

            this.premiumDefinitionCore = premiumDefinitionCore;

        }

        #endregion

        /// <inheritdoc/>
        public async Task<IEnumerable<WorkingDayEvaluationResultColumnDto>> GetAdditionalAvailableWorkingDayEvaluationResultColumnsAsync(
            CancellationToken cancellationToken = default)
        {

            // A new list is built on each call; when there are no premium definitions, it is
            // returned empty rather than null.
            var workingDayEvaluationResultColumnDtos = new List<WorkingDayEvaluationResultColumnDto>();

            // columns for premium definitions
            var workingDayEvaluationResultColumnDtosOfPremiumDefinitions = await this.GetColumnsForPremiumDefinitionsAsync(
                cancellationToken);

            // AddRange keeps the helper's order, which follows the order the core returned the
            // definitions in.
            workingDayEvaluationResultColumnDtos.AddRange(
                workingDayEvaluationResultColumnDtosOfPremiumDefinitions);

            return workingDayEvaluationResultColumnDtos;

        }

        #region PRIVATE HELPERS

        #region GET COLUMNS FOR PREMIUM DEFINITIONS

        /// <summary>
        /// Each definition yields exactly one column; for example, definitions with IDs 4, 7 and 9
        /// give three columns with SubKeys 4, 7 and 9.
        /// </summary>
        private async Task<IEnumerable<WorkingDayEvaluationResultColumnDto>> GetColumnsForPremiumDefinitionsAsync(
            CancellationToken cancellationToken = default)
        {

            var premiumDefinitionDtos = await this.premiumDefinitionCore.GetPremiumDefinitionsAsync(
                true,
                cancellationToken);

            // ToList runs the projection here, so the core's result is enumerated once now rather
            // than later by the caller.
            return premiumDefinitionDtos
                .Select(
                    (premiumDefinition) =>
                    {

                        // Only Type and SubKey are set; every other property keeps its default
                        // value.
                        return new WorkingDayEvaluationResultColumnDto()
                        {
                            Type = WorkingDayEvaluationResultColumnType.PremiumDefinition,
                            SubKey = premiumDefinition.Id
                        };

                    })
                .ToList();

        }

        #endregion

        #endregion

    }
}
