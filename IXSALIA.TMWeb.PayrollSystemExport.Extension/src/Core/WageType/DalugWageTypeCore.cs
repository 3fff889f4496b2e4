/*
 * Validates Dalug wage types and passes create, edit, read and delete requests to an injected data
 * accessor, which does the storage work. Create and edit both run the same name and external-id
 * checks before anything is written. Edit also loads the stored wage type first and passes its
 * kind and export-definition assignment to the calculation validator. Reads and deletes go
 * straight to the accessor with no checks of their own.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.WageType;

public class DalugWageTypeCore : IDalugWageTypeCore
{
    private const int maxNameLength = 50;
    private readonly IDalugWageTypeDataAccessor dataAccessor;
    private readonly IValidateWageTypeCalculationCore validateWageTypeCalculationCore;

    public DalugWageTypeCore(IDalugWageTypeDataAccessor dataAccessor, IValidateWageTypeCalculationCore validateWageTypeCalculationCore)
    {
        this.dataAccessor = dataAccessor;
        this.validateWageTypeCalculationCore = validateWageTypeCalculationCore;
    }

    public IEnumerable<DalugWageTypeDto> GetDalugWageTypes(WageTypeKind? kind = null)
    {
        return dataAccessor.GetDalugWageTypes(kind);
    }

    public DetailedDalugWageTypeDto GetDalugWageType(long dalugWageTypeId)
    {
        return dataAccessor.GetDalugWageType(dalugWageTypeId);
    }

    public DalugWageTypeDto CreateDalugWageType(CreateDalugWageTypeDto wageTypeToCreate)
    {
        ValidateCreateEditWageTypeBaseDto(wageTypeToCreate);

        return dataAccessor.CreateDalugWageType(wageTypeToCreate);
    }

    public async Task<DetailedDalugWageTypeDto> EditDalugWageTypeAsync(EditDalugWageTypeDto wageTypeToEdit, CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(wageTypeToEdit);
        // The stored wage type is loaded before validation because the calculation rules below
        // depend on its stored kind and assignment flag, not on anything in the edit request.
        var existingDalugWageType = GetDalugWageType(wageTypeToEdit.Id);

        ValidateCreateEditWageTypeBaseDto(wageTypeToEdit);
        // This runs only after the base checks pass, so a bad name or external id is reported
        // before the asynchronous calculation check starts.
        await validateWageTypeCalculationCore.ValidateCalculationAsync(wageTypeToEdit.Calculation, existingDalugWageType.Kind, existingDalugWageType.IsAssignedToAnyExportDefinition, cancellationToken);

        return dataAccessor.EditDalugWageType(wageTypeToEdit);
    }

    public DalugWageTypeDto DeleteDalugWageType(long dalugWageTypeId)
    {
        return dataAccessor.DeleteDalugWageType(dalugWageTypeId);
    }

    private void ValidateCreateEditWageTypeBaseDto(CreateEditDalugWageTypeBaseDto dto)
    {
        CheckUtils.EnsureNotNull(dto);

        if (dto.Name == null)
        {
            throw new DalugWageTypeInvalidException("the description is null");
        }

        // A name of exactly 50 characters is accepted and 51 is rejected; an empty name passes
        // both checks.
        if (dto.Name.Length > maxNameLength)
        {
            throw new DalugWageTypeInvalidException($"the length of the name is invalid (value: {dto.Name}, max length: {maxNameLength})");
        }

        // The `and` ranges bind before `or`, so valid ids are 1 to 5999 and 8000 to 9999; for
        // example 5999 and 8000 pass, while 0, 6000 and 7999 fail.
        var isValidExternalId = dto.ExternalId is >= 1 and <= 5999 or >= 8000 and <= 9999;

        if (!isValidExternalId)
        {
            throw new DalugWageTypeInvalidException("the external id is invalid");
        }
    }
}
