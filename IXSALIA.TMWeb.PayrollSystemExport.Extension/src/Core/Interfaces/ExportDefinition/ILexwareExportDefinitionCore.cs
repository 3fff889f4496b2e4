using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition
{
    /// <summary>
    /// Core for handling export definitions in context of the lexware payroll system.
    /// </summary>
    public interface ILexwareExportDefinitionCore
    {
        /// <summary>
        /// Gets all export definitions.
        /// </summary>
        /// <returns>All export definitions of lexware payroll system.</returns>
        IEnumerable<LexwareExportDefinitionDto> GetExportDefinitions();

        /// <summary>
        /// Gets export definition with given <paramref name="exportDefinitionId"/>.
        /// </summary>
        /// <returns>Export definition with given <paramref name="exportDefinitionId"/>.</returns>
        LexwareExportDefinitionDto GetExportDefinition(long exportDefinitionId);

        /// <summary>
        /// Gets export definition with given <paramref name="exportDefinitionId"/> for calculation.
        /// </summary>
        /// <returns>Export definition with given <paramref name="exportDefinitionId"/> for calculation.</returns>
        LexwareExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId);

        /// <summary>
        /// Creates an export definition.
        /// </summary>
        /// <param name="exportDefinitionToCreate">The export definition to create.</param>
        /// <returns>The created export definition of the lexware payroll system.</returns>
        LexwareExportDefinitionDto CreateExportDefinition(CreateLexwareExportDefinitionDto exportDefinitionToCreate);

        /// <summary>
        /// Edits an export definition.
        /// </summary>
        /// <param name="exportDefinitionToEdit">The export definition to edit.</param>
        /// <returns>The edited export definition of the lexware payroll system.</returns>
        LexwareExportDefinitionDto EditExportDefinition(EditLexwareExportDefinitionDto exportDefinitionToEdit);

        /// <summary>
        /// Edits a monthly capturing definition.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the monthly capturing definition to edit.</param>
        /// <param name="monthlyCapturingDefinitionToEdit">The monthly capturing definition to edit.</param>
        /// <returns>The edited monthly capturing definition.</returns>
        LexwareMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditLexwareMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit);

        /// <summary>
        /// Deletes an export definition.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition to delete.</param>
        /// <returns>The deleted export definition.</returns>
        LexwareExportDefinitionDto DeleteExportDefinition(long exportDefinitionId);

        /// <summary>
        /// Gets assignable <see cref="LexwareWageTypeDto"/>s for the monthly capturing definition.
        /// </summary>
        /// <param name="kind">Marks a certain <see cref="LexwareWageTypeDto.Kind"/> as desired result type if set.</param>
        /// <returns>All wage types which can be assigned to the monthly capturing definition.</returns>
        IEnumerable<LexwareWageTypeDto> GetAssignableWageTypesForMonthlyCapturingDefinition(WageTypeKind? kind = null);
    }
}
