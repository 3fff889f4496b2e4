using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition
{
    /// <summary>
    /// Core for handling export definitions in context of the dalug payroll system.
    /// </summary>
    public interface IDalugExportDefinitionCore
    {
        /// <summary>
        /// Gets all export definitions.
        /// </summary>
        /// <returns>All export definitions of dalug payroll system.</returns>
        IEnumerable<DalugExportDefinitionDto> GetExportDefinitions();

        /// <summary>
        /// Gets export definition with given <paramref name="exportDefinitionId"/>.
        /// </summary>
        /// <returns>Export definition with given <paramref name="exportDefinitionId"/>.</returns>
        DalugExportDefinitionDto GetExportDefinition(long exportDefinitionId);

        /// <summary>
        /// Gets export definition with given <paramref name="exportDefinitionId"/> for calculation.
        /// </summary>
        /// <returns>Export definition with given <paramref name="exportDefinitionId"/> for calculation.</returns>
        DalugExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId);

        /// <summary>
        /// Creates an export definition.
        /// </summary>
        /// <param name="exportDefinitionToCreate">The export definition to create.</param>
        /// <returns>The created export definition of the dalug payroll system.</returns>
        DalugExportDefinitionDto CreateExportDefinition(CreateDalugExportDefinitionDto exportDefinitionToCreate);

        /// <summary>
        /// Edits an export definition.
        /// </summary>
        /// <param name="exportDefinitionToEdit">The export definition to edit.</param>
        /// <returns>The edited export definition of the dalug payroll system.</returns>
        DalugExportDefinitionDto EditExportDefinition(EditDalugExportDefinitionDto exportDefinitionToEdit);

        /// <summary>
        /// Edits a monthly capturing definition.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the monthly capturing definition to edit.</param>
        /// <param name="monthlyCapturingDefinitionToEdit">The monthly capturing definition to edit.</param>
        /// <returns>The edited monthly capturing definition.</returns>
        DalugMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditDalugMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit);

        /// <summary>
        /// Deletes an export definition.
        /// </summary>
        /// <param name="exportDefinitionId">The id of the export definition to delete.</param>
        /// <returns>The deleted export definition.</returns>
        DalugExportDefinitionDto DeleteExportDefinition(long exportDefinitionId);

        /// <summary>
        /// Gets assignable <see cref="DalugWageTypeDto"/>s for the monthly capturing definition.
        /// </summary>
        /// <param name="kind">Marks a certain <see cref="DalugWageTypeDto.Kind"/> as desired result type if set.</param>
        /// <returns>All wage types which can be assigned to the monthly capturing definition.</returns>
        IEnumerable<DalugWageTypeDto> GetAssignableWageTypesForMonthlyCapturingDefinition(WageTypeKind? kind = null);
    }
}
