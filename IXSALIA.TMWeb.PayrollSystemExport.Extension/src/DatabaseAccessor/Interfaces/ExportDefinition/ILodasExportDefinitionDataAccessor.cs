using System;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition
{
    /// <summary>
    ///     The database accessor interface for export definitions for the Lodas export process.
    /// </summary>
    public interface ILodasExportDefinitionDataAccessor
    {
        /// <summary>
        /// Gets all export definitions of the export process for Lodas exports.
        /// </summary>
        /// <returns>An enumeration of export definitions.</returns>
        IEnumerable<LodasExportDefinitionDto> GetExportDefinitions();

        /// <summary>
        /// Gets an export definition of the export process for Lodas exports.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition.</param>
        /// <returns>The export definition.</returns>
        LodasExportDefinitionDto GetExportDefinition(long exportDefinitionId);

        /// <summary>
        /// Gets an export definition of the export process for Lodas exports, optimized for usage in an export.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition.</param>
        /// <returns>The export definition.</returns>
        LodasExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId);

        /// <summary>
        /// Creates a new export definition for the export process of Lodas exports.
        /// </summary>
        /// <param name="exportDefinitionToCreate">The export definition to create.</param>
        /// <returns>The created export definition.</returns>
        LodasExportDefinitionDto CreateExportDefinition(CreateLodasExportDefinitionDto exportDefinitionToCreate);

        /// <summary>
        ///     Edits the export definition.
        /// </summary>
        /// <param name="exportDefinitionToEdit">The export definition to edit.</param>
        /// <returns>The edited export definition.</returns>
        LodasExportDefinitionDto EditExportDefinition(EditLodasExportDefinitionDto exportDefinitionToEdit);

        /// <summary>
        /// Edits the monthly capturing definition.
        /// </summary>
        /// <param name="exportDefinitionId">The identifier of the export definition.</param>
        /// <param name="monthlyCapturingDefinitionToEdit">The monthly capturing definition to edit.</param>
        /// <returns>The monthly capturing definition</returns>
        /// <exception cref="ArgumentNullException">monthlyCapturingDefinitionToEdit.</exception>
        LodasMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditLodasMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit);

        /// <summary>
        ///     Removes an export definition of the export process for LodasExports.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition.</param>
        /// <returns>The deleted export definition.</returns>
        /// <exception cref="Exceptions.ExportDefinitionIsStillInUseExceptionDto">If the export definition is stil configured at least one contract.</exception>
        LodasExportDefinitionDto DeleteExportDefinition(long exportDefinitionId);
    }
}
