/*
 * Validates Lodas wage types and passes create, edit, read and delete requests to an injected data
 * accessor. Create and edit share a check that the name is non-null and no longer than 50
 * characters. Edit also loads the stored wage type and validates the new calculation against that
 * record's kind and export-definition assignment before the accessor writes anything. Reads and
 * deletes are forwarded with no checks.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.WageType;

public class LodasWageTypeCore : ILodasWageTypeCore
{
    private const int maxNameLength = 50;
    private readonly ILodasWageTypeDataAccessor dataAccessor;
    private readonly IValidateWageTypeCalculationCore validateWageTypeCalculationCore;

    public LodasWageTypeCore(ILodasWageTypeDataAccessor dataAccessor, IValidateWageTypeCalculationCore validateWageTypeCalculationCore)
    {
        this.dataAccessor = dataAccessor;
        this.validateWageTypeCalculationCore = validateWageTypeCalculationCore;
    }

    public IEnumerable<LodasWageTypeDto> GetLodasWageTypes(WageTypeKind? kind = null)
    {
        return dataAccessor.GetLodasWageTypes(kind);
    }

    public DetailedLodasWageTypeDto GetLodasWageType(long lodasWageTypeId)
    {
        return dataAccessor.GetLodasWageType(lodasWageTypeId);
    }

    public LodasWageTypeDto CreateLodasWageType(CreateLodasWageTypeDto wageTypeToCreate)
    {
        ValidateCreateEditLodasWageTypeBaseDto(wageTypeToCreate);

        return dataAccessor.CreateLodasWageType(wageTypeToCreate);
    }

    public async Task<DetailedLodasWageTypeDto> EditLodasWageTypeAsync(EditLodasWageTypeDto wageTypeToEdit, CancellationToken cancellationToken = default)
    {
        // The stored record is loaded first because its kind and assignment flag, not the request,
        // decide which calculation rules apply.
        var existingLodasWageType = GetLodasWageType(wageTypeToEdit.Id);

        ValidateCreateEditLodasWageTypeBaseDto(wageTypeToEdit);
        // This is awaited before the write, so a rejected calculation throws and the accessor's
        // edit is never called.
        await validateWageTypeCalculationCore.ValidateCalculationAsync(wageTypeToEdit.Calculation, existingLodasWageType.Kind, existingLodasWageType.IsAssignedToAnyExportDefinition, cancellationToken);

        return dataAccessor.EditLodasWageType(wageTypeToEdit);
    }

    public LodasWageTypeDto DeleteLodasWageType(long lodasWageTypeId)
    {
        return dataAccessor.DeleteLodasWageType(lodasWageTypeId);
    }

    private void ValidateCreateEditLodasWageTypeBaseDto(CreateEditLodasWageTypeBaseDto dto)
    {
        CheckUtils.EnsureNotNull(dto);

        if (dto.Name == null)
        {
            throw new LodasWageTypeInvalidException("the description is null");
        }

        // String length counts UTF-16 code units, so the 50 cap applies to those rather than to
        // displayed characters.
        if (dto.Name.Length > maxNameLength)
        {
            throw new LodasWageTypeInvalidException($"the length of the name is invalid (value: {dto.Name}, max length: {maxNameLength})");
        }
    }
}
