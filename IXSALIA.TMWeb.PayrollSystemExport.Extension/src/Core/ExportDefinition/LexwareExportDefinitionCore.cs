/*
 * Manages Lexware export definitions and their monthly capturing definitions, forwarding reads,
 * creates, edits and deletes to the Lexware data accessor. Creates and edits first pass a check on
 * the number and the description. Edits of a monthly capturing definition are checked against the
 * wage types that have a calculation defined, which come from the Lexware wage type core. A failed
 * check throws before the accessor is called, so nothing is written.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.ExportDefinition;

public class LexwareExportDefinitionCore : ILexwareExportDefinitionCore
{
    private readonly ILexwareExportDefinitionDataAccessor dataAccessor;
    /// <summary>
    /// Held as Lazy, so the wage type core is resolved only on first use of WageTypeCore and not
    /// when this class is constructed.
    /// </summary>
    private readonly System.Lazy<ILexwareWageTypeCore> lazyWageTypeCore;

    public LexwareExportDefinitionCore(ILexwareExportDefinitionDataAccessor dataAccessor,
        System.Lazy<ILexwareWageTypeCore> lazyWageTypeCore)
    {
        this.dataAccessor = dataAccessor;
        this.lazyWageTypeCore = lazyWageTypeCore;
    }

    private ILexwareWageTypeCore WageTypeCore => lazyWageTypeCore.Value;

    public IEnumerable<LexwareExportDefinitionDto> GetExportDefinitions()
        => dataAccessor.GetExportDefinitions();

    public LexwareExportDefinitionDto GetExportDefinition(long exportDefinitionId)
        => dataAccessor.GetExportDefinition(exportDefinitionId);

    public LexwareExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId)
        => dataAccessor.GetExportDefinitionForCalculation(exportDefinitionId);

    public LexwareExportDefinitionDto CreateExportDefinition(CreateLexwareExportDefinitionDto exportDefinitionToCreate)
    {
        ValidateCreateEditExportDefinitionBaseDto(exportDefinitionToCreate);
        return dataAccessor.CreateExportDefinition(exportDefinitionToCreate);
    }

    public LexwareExportDefinitionDto EditExportDefinition(EditLexwareExportDefinitionDto exportDefinitionToEdit)
    {
        ValidateCreateEditExportDefinitionBaseDto(exportDefinitionToEdit);
        return dataAccessor.EditExportDefinition(exportDefinitionToEdit);
    }

    public LexwareMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, 
        EditLexwareMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit)
    {
        ValidateDalugMonthlyCapturingDefinitionDto(monthlyCapturingDefinitionToEdit);
        return dataAccessor.EditMonthlyCapturingDefinition(exportDefinitionId, monthlyCapturingDefinitionToEdit);
    }

    /// <summary>
    /// Deletion goes straight to the accessor, with no check here.
    /// </summary>
    public LexwareExportDefinitionDto DeleteExportDefinition(long exportDefinitionId)
        => dataAccessor.DeleteExportDefinition(exportDefinitionId);

    /// <summary>
    /// kind is passed unchanged to the wage type core. Of what comes back, only wage types with
    /// IsCalculationDefined are kept, and ToList materializes them so the result can be enumerated
    /// more than once.
    /// </summary>
    public IEnumerable<LexwareWageTypeDto> GetAssignableWageTypesForMonthlyCapturingDefinition(WageTypeKind? kind = null)
    {
        return WageTypeCore.GetLexwareWageTypes(kind)
            .Where(wageType => wageType.IsCalculationDefined)
            .ToList();
    }

    /// <summary>
    /// Number must be at least 1, so 0 and negatives are rejected. Only a null Description is
    /// rejected; its content is not checked.
    /// </summary>
    private void ValidateCreateEditExportDefinitionBaseDto(CreateEditLexwareExportDefinitionBaseDto dto)
    {
        CheckUtils.EnsureNotNull(dto);

        if (dto.Number < 1)
        {
            throw new ExportDefinitionInvalidException("the number is smaller than 0");
        }

        if (dto.Description == null)
        {
            throw new ExportDefinitionInvalidException("the description is null");
        }
    }

    private void ValidateDalugMonthlyCapturingDefinitionDto(EditLexwareMonthlyCapturingDefinitionDto dto)
    {
        CheckUtils.EnsureNotNull(dto);

        // Called without a kind argument, so the default null is passed on to the wage type core.
        var allAssignableWageTypes =
            GetAssignableWageTypesForMonthlyCapturingDefinition();

        // Every ID must be among the assignable IDs. An empty WageTypeIds list passes. With
        // assignable IDs {3, 7}, the list [3, 7, 7] passes and [3, 9] throws.
        if (!dto.WageTypeIds.All(wageTypeId =>
                allAssignableWageTypes.Select(w => w.Id).Contains(wageTypeId)))
        {
            throw new MonthlyCapturingDefinitionContainsNotValidWageTypesException(
                "the definition contains not valid or not existing wage types");
        }
    }
}
