/*
 * Manages Lodas export definitions and their monthly capturing definitions, handing persistence to
 * the Lodas data accessor. The list of assignable wage types comes from the Lodas wage type core.
 * Create and edit calls validate the number and the description. Monthly capturing edits validate
 * that every wage type ID refers to a Lodas wage type with a calculation defined. A failed check
 * throws before the accessor is reached.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.ExportDefinition;

public class LodasExportDefinitionCore : ILodasExportDefinitionCore
{
    private readonly ILodasExportDefinitionDataAccessor dataAccessor;
    /// <summary>
    /// Lazy defers resolving the Lodas wage type core until LodasWageTypeCore is first read, which
    /// happens only on the wage type paths below.
    /// </summary>
    private readonly System.Lazy<ILodasWageTypeCore> lazyLodasWageTypeCore;

    public LodasExportDefinitionCore(ILodasExportDefinitionDataAccessor dataAccessor,
        System.Lazy<ILodasWageTypeCore> lazyLodasWageTypeCore)
    {
        this.dataAccessor = dataAccessor;
        this.lazyLodasWageTypeCore = lazyLodasWageTypeCore;
    }

    private ILodasWageTypeCore LodasWageTypeCore => lazyLodasWageTypeCore.Value;

    /// <summary>
    /// Reads are neither filtered nor checked here; the accessor's results are returned as they
    /// are.
    /// </summary>
    public IEnumerable<LodasExportDefinitionDto> GetExportDefinitions()
        =>  dataAccessor.GetExportDefinitions();

    public LodasExportDefinitionDto GetExportDefinition(long exportDefinitionId)
        => dataAccessor.GetExportDefinition(exportDefinitionId);

    public LodasExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId)
        => dataAccessor.GetExportDefinitionForCalculation(exportDefinitionId);

    public LodasExportDefinitionDto CreateExportDefinition(CreateLodasExportDefinitionDto exportDefinitionToCreate)
    {
        ValidateCreateEditExportDefinitionBaseDto(exportDefinitionToCreate);
        return dataAccessor.CreateExportDefinition(exportDefinitionToCreate);
    }

    public LodasExportDefinitionDto EditExportDefinition(EditLodasExportDefinitionDto exportDefinitionToEdit)
    {
        ValidateCreateEditExportDefinitionBaseDto(exportDefinitionToEdit);
        return dataAccessor.EditExportDefinition(exportDefinitionToEdit);
    }

    /// <summary>
    /// exportDefinitionId is not validated here; it goes straight to the accessor together with the
    /// checked DTO.
    /// </summary>
    public LodasMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditLodasMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit)
    {
        CheckUtils.EnsureNotNull(monthlyCapturingDefinitionToEdit);
        ValidateDalugMonthlyCapturingDefinitionDto(monthlyCapturingDefinitionToEdit);
        return dataAccessor.EditMonthlyCapturingDefinition(exportDefinitionId, monthlyCapturingDefinitionToEdit);
    }


    public LodasExportDefinitionDto DeleteExportDefinition(long exportDefinitionId)
        => dataAccessor.DeleteExportDefinition(exportDefinitionId);

    /// <summary>
    /// Returns only wage types with a defined calculation, optionally narrowed by kind in the wage
    /// type core. ToList fixes the result so the validator can scan it once per ID.
    /// </summary>
    public IEnumerable<LodasWageTypeDto> GetAssignableWageTypesForMonthlyCapturingDefinition(WageTypeKind? kind = null)
    {
        return LodasWageTypeCore.GetLodasWageTypes(kind)
            .Where(wageType => wageType.IsCalculationDefined)
            .ToList();
    }

    private void ValidateCreateEditExportDefinitionBaseDto(CreateEditLodasExportDefinitionBaseDto dto)
    {
        CheckUtils.EnsureNotNull(dto);

        // A Number of 0 or below throws ExportDefinitionInvalidException, and 1 is the smallest
        // accepted value. Description may be any non-null string.
        if (dto.Number < 1)
        {
            throw new ExportDefinitionInvalidException("the number is smaller than 0");
        }

        if (dto.Description == null)
        {
            throw new ExportDefinitionInvalidException("the description is null");
        }
    }

    private void ValidateDalugMonthlyCapturingDefinitionDto(EditLodasMonthlyCapturingDefinitionDto monthlyCapturingDefinition)
    {
        CheckUtils.EnsureNotNull(monthlyCapturingDefinition);

        var allAssignableWageTypes = 
            GetAssignableWageTypesForMonthlyCapturingDefinition();

        // Each ID in WageTypeIds is looked up among the assignable IDs. An empty list passes and
        // duplicates are allowed, but one unknown ID makes the whole edit fail, such as 9 when
        // only 3 and 7 are assignable.
        if (!monthlyCapturingDefinition.WageTypeIds.All(wageTypeId => 
                allAssignableWageTypes.Select(w => w.Id).Contains(wageTypeId)))
        {
            throw new MonthlyCapturingDefinitionContainsNotValidWageTypesException(
                "the definition contains not valid or not existing wage types");
        }
    }
}
