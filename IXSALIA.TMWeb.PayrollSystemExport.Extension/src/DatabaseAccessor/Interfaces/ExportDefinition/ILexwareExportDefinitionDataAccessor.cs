using System;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition
{
    /// <summary>
    ///     The database accessor interface for export definitions for the Lexware export process.
    /// </summary>
    public interface ILexwareExportDefinitionDataAccessor
    {
        /// <summary>
        /// Gets all export definitions of the export process for Lexware exports.
        /// </summary>
        /// <returns>An enumeration of export definitions.</returns>
        IEnumerable<LexwareExportDefinitionDto> GetExportDefinitions();

        /// <summary>
        /// Gets an export definition of the export process Lexware exports.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition.</param>
        /// <returns>The export definition.</returns>
        LexwareExportDefinitionDto GetExportDefinition(long exportDefinitionId);

        /// <summary>
        /// Gets an export definition of the export process for Lexware exports, optimized for usage in an export.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition.</param>
        /// <returns>The export definition.</returns>
        LexwareExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId);

        /// <summary>
        /// Creates a new export definition for the export process of Lexware exports.
        /// </summary>
        /// <param name="exportDefinitionToCreate">The export definition to create.</param>
        /// <returns>The created export definition.</returns>
        LexwareExportDefinitionDto CreateExportDefinition(CreateLexwareExportDefinitionDto exportDefinitionToCreate);

        /// <summary>
        ///     Edits the export definition.
        /// </summary>
        /// <param name="exportDefinitionToEdit">The export definition to edit.</param>
        /// <returns>The edited export definition.</returns>
        LexwareExportDefinitionDto EditExportDefinition(EditLexwareExportDefinitionDto exportDefinitionToEdit);

        /// <summary>
        /// Edits the monthly capturing definition.
        /// </summary>
        /// <param name="exportDefinitionId">The identifier of the export definition.</param>
        /// <param name="monthlyCapturingDefinitionToEdit">The monthly capturing definition to edit.</param>
        /// <returns>The monthly capturing definition</returns>
        /// <exception cref="ArgumentNullException">monthlyCapturingDefinitionToEdit.</exception>
        LexwareMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditLexwareMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit);

        /// <summary>
        ///     Removes an export definition of the export process for LexwareExports.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition.</param>
        /// <returns>The deleted export definition.</returns>
        /// <exception cref="Exceptions.ExportDefinitionIsStillInUseExceptionDto">If the export definition is stil configured at least one contract.</exception>
        LexwareExportDefinitionDto DeleteExportDefinition(long exportDefinitionId);
    }
}
