/*
 * Validates Lexware wage types and passes create, edit, read and delete requests to an injected
 * data accessor. Create and edit share a check that the name is present and at most 50 characters;
 * there is no external-id range check here. Edit first loads the stored wage type and runs the
 * name check. It then asks the calculation validator to check the new calculation against the
 * stored kind and export-definition assignment, and only then does the accessor write the change.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.WageType;

public class LexwareWageTypeCore : ILexwareWageTypeCore
{
    private const int maxNameLength = 50;
    private readonly ILexwareWageTypeDataAccessor dataAccessor;
    private readonly IValidateWageTypeCalculationCore validateWageTypeCalculationCore;

    public LexwareWageTypeCore(ILexwareWageTypeDataAccessor dataAccessor, IValidateWageTypeCalculationCore validateWageTypeCalculationCore)
    {
        this.dataAccessor = dataAccessor;
        this.validateWageTypeCalculationCore = validateWageTypeCalculationCore;
    }

    public IEnumerable<LexwareWageTypeDto> GetLexwareWageTypes(WageTypeKind? kind = null)
    {
        return dataAccessor.GetLexwareWageTypes(kind);
    }

    public DetailedLexwareWageTypeDto GetLexwareWageType(long lexwareWageTypeId)
    {
        return dataAccessor.GetLexwareWageType(lexwareWageTypeId);
    }

    public LexwareWageTypeDto CreateLexwareWageType(CreateLexwareWageTypeDto wageTypeToCreate)
    {
        // Create runs only the name checks before the accessor call; no calculation validation
        // happens on this path.
        ValidateCreateEditLexwareWageTypeBaseDto(wageTypeToCreate);

        return dataAccessor.CreateLexwareWageType(wageTypeToCreate);
    }

    public async Task<DetailedLexwareWageTypeDto> EditLexwareWageTypeAsync(EditLexwareWageTypeDto wageTypeToEdit, CancellationToken cancellationToken = default)
    {
        // The stored record supplies the kind and assignment flag used below, so nothing in the
        // edit request can change which calculation rules apply.
        var existingLexwareWageType = GetLexwareWageType(wageTypeToEdit.Id);

        ValidateCreateEditLexwareWageTypeBaseDto(wageTypeToEdit);
        await validateWageTypeCalculationCore.ValidateCalculationAsync(wageTypeToEdit.Calculation, existingLexwareWageType.Kind, existingLexwareWageType.IsAssignedToAnyExportDefinition, cancellationToken);

        return dataAccessor.EditLexwareWageType(wageTypeToEdit);
    }

    public LexwareWageTypeDto DeleteLexwareWageType(long lexwareWageTypeId)
    {
        return dataAccessor.DeleteLexwareWageType(lexwareWageTypeId);
    }

    private void ValidateCreateEditLexwareWageTypeBaseDto(CreateEditLexwareWageTypeBaseDto dto)
    {
        CheckUtils.EnsureNotNull(dto);

        if (dto.Name == null)
        {
            throw new LexwareWageTypeInvalidException("the description is null");
        }

        // A name of exactly 50 characters passes and 51 fails.
        if (dto.Name.Length > maxNameLength)
        {
            throw new LexwareWageTypeInvalidException($"the length of the name is invalid (value: {dto.Name}, max length: {maxNameLength})");
        }
    }
}
