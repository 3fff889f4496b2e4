/*
 * Manages Dalug export definitions. Reads and deletes go straight to the data accessor. Create,
 * edit and the editing of a monthly capturing definition run a validation first and reach the
 * accessor only if it passes. The wage type core is held lazily and resolved only when assignable
 * wage types are requested, which also happens while a monthly capturing definition is being
 * validated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;

#pragma warning disable 1591

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.ExportDefinition
{

  public class DalugExportDefinitionCore : IDalugExportDefinitionCore
  {
    private readonly IDalugExportDefinitionDataAccessor dataAccessor;
    /// <summary>
    /// Lazy defers creating the wage type core until WageTypeCore is first read, so constructing
    /// this class does not construct it.
    /// </summary>
    private readonly Lazy<IDalugWageTypeCore> lazyWageTypeCore;

    public DalugExportDefinitionCore(IDalugExportDefinitionDataAccessor dataAccessor, Lazy<IDalugWageTypeCore> lazyWageTypeCore)
    {
      this.dataAccessor = dataAccessor;
      this.lazyWageTypeCore = lazyWageTypeCore;
    }

    private IDalugWageTypeCore WageTypeCore
    {
      get { return this.lazyWageTypeCore.Value; }
    }

    public IEnumerable<DalugExportDefinitionDto> GetExportDefinitions()
    {
      return this.dataAccessor.GetExportDefinitions();
    }

    public DalugExportDefinitionDto GetExportDefinition(long exportDefinitionId)
    {
      return this.dataAccessor.GetExportDefinition(exportDefinitionId);
    }

    public DalugExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId)
    {
      return this.dataAccessor.GetExportDefinitionForCalculation(exportDefinitionId);
    }

    public DalugExportDefinitionDto CreateExportDefinition(CreateDalugExportDefinitionDto exportDefinitionToCreate)
    {
      this.ValidateCreateEditExportDefinitionBaseDto(exportDefinitionToCreate);
      return this.dataAccessor.CreateExportDefinition(exportDefinitionToCreate);
    }

    public DalugExportDefinitionDto EditExportDefinition(EditDalugExportDefinitionDto exportDefinitionToEdit)
    {
      this.ValidateCreateEditExportDefinitionBaseDto(exportDefinitionToEdit);
      return this.dataAccessor.EditExportDefinition(exportDefinitionToEdit);
    }

    public DalugMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditDalugMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit)
    {
      this.ValidateDalugMonthlyCapturingDefinitionDto(monthlyCapturingDefinitionToEdit);
      // Validation runs before the write, so nothing is stored when a wage type id is rejected.
      // The exportDefinitionId itself is not checked here.
      return this.dataAccessor.EditMonthlyCapturingDefinition(exportDefinitionId, monthlyCapturingDefinitionToEdit);
    }

    public DalugExportDefinitionDto DeleteExportDefinition(long exportDefinitionId)
    {
      return this.dataAccessor.DeleteExportDefinition(exportDefinitionId);
    }

    /// <summary>
    /// The kind filter is passed on unchanged, and null is passed through as null. ToList fixes the
    /// result, so a caller that enumerates it several times does not query the wage type core
    /// again.
    /// </summary>
    public IEnumerable<DalugWageTypeDto> GetAssignableWageTypesForMonthlyCapturingDefinition(WageTypeKind? kind = null)
    {
      // only wage types with defined calculation can be used in a monthly capturing definition
      return this.WageTypeCore.GetDalugWageTypes(kind).Where(wageType => wageType.IsCalculationDefined).ToList();
    }

    /// <summary>
    /// The Number must be at least 1, so 0 and negative values are rejected. The Description must
    /// be non-null.
    /// </summary>
    private void ValidateCreateEditExportDefinitionBaseDto(CreateEditDalugExportDefinitionBaseDto dto)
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

    /// <summary>
    /// Checks every id in WageTypeIds against all assignable wage types of any kind. For example,
    /// with assignable ids {10, 11}, the ids [10, 12] fail because of 12. An empty WageTypeIds
    /// passes because All is true on an empty sequence.
    /// </summary>
    private void ValidateDalugMonthlyCapturingDefinitionDto(EditDalugMonthlyCapturingDefinitionDto dto)
    {
      CheckUtils.EnsureNotNull(dto);

      IEnumerable<DalugWageTypeDto> allAssignableWageTypes =
        this.GetAssignableWageTypesForMonthlyCapturingDefinition();

      bool allWageTypesAreValid = dto.WageTypeIds.All(wageTypeId =>
        allAssignableWageTypes.Select(w => w.Id).Contains(wageTypeId));
      if (!allWageTypesAreValid)
      {
        throw new MonthlyCapturingDefinitionContainsNotValidWageTypesException("the definition contains not valid or not existing wage types");
      }
    }
  }

}

#pragma warning restore 1591
