using System;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug;
using System.Collections.Generic;

#nullable enable

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition
{
    /// <summary>
    ///     The database accessor interface for export definitions for the DALUG export process.
    /// </summary>
    public interface IDalugExportDefinitionDataAccessor
    {
        /// <summary>
        /// Gets all export definitions of the export process for DALUG exports.
        /// </summary>
        /// <returns>An enumeration of export definitions.</returns>
        IEnumerable<DalugExportDefinitionDto> GetExportDefinitions();

        /// <summary>
        /// Gets an export definition of the export process for DALUG exports.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition.</param>
        /// <returns>The export definition.</returns>
        DalugExportDefinitionDto GetExportDefinition(long exportDefinitionId);

        /// <summary>
        /// Gets an export definition of the export process for DALUG exports, optimized for usage in an export.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition.</param>
        /// <returns>The export definition.</returns>
        DalugExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId);

        /// <summary>
        /// Creates a new export definition for the export process of DALUG exports.
        /// </summary>
        /// <param name="exportDefinitionToCreate">The export definition to create.</param>
        /// <returns>The created export definition.</returns>
        DalugExportDefinitionDto CreateExportDefinition(CreateDalugExportDefinitionDto exportDefinitionToCreate);

        /// <summary>
        ///     Edits the export definition.
        /// </summary>
        /// <param name="exportDefinitionToEdit">The export definition to edit.</param>
        /// <returns>The edited export definition.</returns>
        DalugExportDefinitionDto EditExportDefinition(EditDalugExportDefinitionDto exportDefinitionToEdit);

        /// <summary>
        /// Edits the monthly capturing definition.
        /// </summary>
        /// <param name="exportDefinitionId">The identifier of the export definition.</param>
        /// <param name="monthlyCapturingDefinitionToEdit">The monthly capturing definition to edit.</param>
        /// <returns>The monthly capturing definition</returns>
        /// <exception cref="ArgumentNullException">monthlyCapturingDefinitionToEdit.</exception>
        DalugMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditDalugMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit);

        /// <summary>
        ///     Removes an export definition of the export process for DALUG exports.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition.</param>
        /// <returns>The deleted export definition.</returns>
        /// <exception cref="Exceptions.ExportDefinitionIsStillInUseExceptionDto">If the export definition is stil configured at least one contract.</exception>
        DalugExportDefinitionDto DeleteExportDefinition(long exportDefinitionId);
    }
}
