using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition
{
    /// <summary>
    /// Core for handling export definitions in context of the lodas payroll system.
    /// </summary>
    public interface ILodasExportDefinitionCore
    {
        /// <summary>
        /// Gets all export definitions.
        /// </summary>
        /// <returns>All export definitions of lodas payroll system.</returns>
        IEnumerable<LodasExportDefinitionDto> GetExportDefinitions();

        /// <summary>
        /// Gets export definition with given <paramref name="exportDefinitionId"/>.
        /// </summary>
        /// <returns>Export definition with given <paramref name="exportDefinitionId"/>.</returns>
        LodasExportDefinitionDto GetExportDefinition(long exportDefinitionId);

        /// <summary>
        /// Gets export definition with given <paramref name="exportDefinitionId"/> for calculation.
        /// </summary>
        /// <returns>Export definition with given <paramref name="exportDefinitionId"/> for calculation.</returns>
        LodasExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId);

        /// <summary>
        /// Creates an export definition.
        /// </summary>
        /// <param name="exportDefinitionToCreate">The export definition to create.</param>
        /// <returns>The created export definition of the lodas payroll system.</returns>
        LodasExportDefinitionDto CreateExportDefinition(CreateLodasExportDefinitionDto exportDefinitionToCreate);

        /// <summary>
        /// Edits an export definition.
        /// </summary>
        /// <param name="exportDefinitionToEdit">The export definition to edit.</param>
        /// <returns>The edited export definition of the lodas payroll system.</returns>
        LodasExportDefinitionDto EditExportDefinition(EditLodasExportDefinitionDto exportDefinitionToEdit);

        /// <summary>
        /// Edits a monthly capturing definition.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the monthly capturing definition to edit.</param>
        /// <param name="monthlyCapturingDefinitionToEdit">The monthly capturing definition to edit.</param>
        /// <returns>The edited monthly capturing definition.</returns>
        LodasMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditLodasMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit);

        /// <summary>
        /// Deletes an export definition.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition to delete.</param>
        /// <returns>The deleted export definition.</returns>
        LodasExportDefinitionDto DeleteExportDefinition(long exportDefinitionId);

        /// <summary>
        /// Gets assignable <see cref="LodasWageTypeDto"/>s for the monthly capturing definition.
        /// </summary>
        /// <param name="kind">Marks a certain <see cref="LodasWageTypeDto.Kind"/> as desired result type if set.</param>
        /// <returns>All wage types which can be assigned to the monthly capturing definition.</returns>
        IEnumerable<LodasWageTypeDto> GetAssignableWageTypesForMonthlyCapturingDefinition(WageTypeKind? kind = null);
    }
}
