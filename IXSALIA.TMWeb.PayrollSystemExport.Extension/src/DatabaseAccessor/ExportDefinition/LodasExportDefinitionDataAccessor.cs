/*
 * Reads, creates, edits and deletes Lodas export definitions and their monthly capturing
 * definitions through the shared Entity Framework context from the base accessor, handing results
 * back as DTOs. Every lookup goes through one private query builder per entity type, whose flags
 * decide which navigation properties are eagerly included and whether the loaded entities are
 * tracked. Read methods use untracked queries. Write methods load tracked entities so that the
 * changes made to them are persisted by SaveChanges. Creating and editing first check that the
 * definition number is unused by any other definition.
 */
#region Using Directives

using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lodas;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lodas;
using IXSALIA.TMWeb.TMWebException.General;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using LodasExportDefinitionDto = IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas.LodasExportDefinitionDto;
using LodasMonthlyCapturingDefinitionDto = IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lodas.LodasMonthlyCapturingDefinitionDto;

#endregion

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.ExportDefinition
{
    public class LodasExportDefinitionDataAccessor : BaseDataAccessor, ILodasExportDefinitionDataAccessor
    {
        public LodasExportDefinitionDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Returns all definitions without the monthly capturing definition or contract links; an
        /// empty table yields an empty list.
        /// </summary>
        public IEnumerable<LodasExportDefinitionDto> GetExportDefinitions()
        {
            // The first ToList materializes the entities so the DTO constructor runs in memory,
            // because LINQ to Entities cannot translate a constructor with parameters.
            return GetLodasExportDefinitionEntityQueryable(isLoadingMonthlyCapturingDefinition: false, isLoadingContractExportDefinitionsEntities: false)
                .ToList()
                .Select(exportDefinition => new LodasExportDefinitionDto(exportDefinition))
                .ToList();
        }

        public LodasExportDefinitionDto GetExportDefinition(long exportDefinitionId)
        {
            // isTracking keeps its default of false here, so the entity, together with its wage
            // types, calculation templates and components, is loaded read-only.
            return new LodasExportDefinitionDto(GetLodasExportDefinitionEntity(exportDefinitionId, isLoadingMonthlyCapturingDefinition: true));
        }

        public LodasExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId)
        {
            return new LodasExportDefinitionForCalculationDto(GetLodasExportDefinitionEntity(exportDefinitionId, isLoadingMonthlyCapturingDefinition: true));
        }

        public LodasExportDefinitionDto CreateExportDefinition(CreateLodasExportDefinitionDto exportDefinitionToCreate)
        {
            if (exportDefinitionToCreate == null)
            {
                throw new System.ArgumentNullException(nameof(exportDefinitionToCreate));
            }

            // The uniqueness check runs without an id, so any existing row with the same number
            // causes a rejection.
            CheckIsNumberUnique(exportDefinitionToCreate.Number);

            // A new, empty monthly capturing definition is attached so that every created export
            // definition has one to edit later through EditMonthlyCapturingDefinition.
            var newExportDefinition = Entities.LodasExportDefinitionEntities.Add(
                new LodasExportDefinitionEntity
                {
                    Number = exportDefinitionToCreate.Number,
                    Description = exportDefinitionToCreate.Description,
                    MonthlyCapturingDefinition = new LodasMonthlyCapturingDefinitionEntity(),
                }
            );

            Entities.SaveChanges();

            return new LodasExportDefinitionDto(newExportDefinition);
        }

        public LodasExportDefinitionDto EditExportDefinition(EditLodasExportDefinitionDto exportDefinitionToEdit)
        {
            if (exportDefinitionToEdit == null)
            {
                throw new System.ArgumentNullException(nameof(exportDefinitionToEdit));
            }

            CheckIsNumberUnique(exportDefinitionToEdit.Number, exportDefinitionToEdit.Id);

            // The positional true binds to isTracking, so the loaded entity is tracked and the
            // assignments below are written by SaveChanges; the monthly capturing definition is
            // not included.
            var exportDefinitionEntity = GetLodasExportDefinitionEntity(exportDefinitionToEdit.Id, true);

            exportDefinitionEntity.Number = exportDefinitionToEdit.Number;
            exportDefinitionEntity.Description = exportDefinitionToEdit.Description;

            Entities.SaveChanges();

            return new LodasExportDefinitionDto(exportDefinitionEntity);
        }

        public LodasMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditLodasMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit)
        {
            CheckUtils.EnsureNotNull(monthlyCapturingDefinitionToEdit);
            if (monthlyCapturingDefinitionToEdit == null)
            {
                throw new System.ArgumentNullException(nameof(monthlyCapturingDefinitionToEdit));
            }

            // Loads the monthly capturing definition, tracked, whose Id equals the passed
            // exportDefinitionId; a missing row raises
            // MonthlyCapturingDefinitionNotFoundException.
            var monthlyCapturingDefinitionEntity = GetLodasMonthlyCapturingDefinitionEntity(exportDefinitionId, true);
            // The wage type set is replaced rather than merged: clearing first means ids left out
            // of the request are removed.
            monthlyCapturingDefinitionEntity.WageTypes.Clear();

            try
            {
                foreach (var wageTypeId in monthlyCapturingDefinitionToEdit.WageTypeIds)
                {
                    // Single throws InvalidOperationException when no wage type has the id, which
                    // the catch below turns into an ExportDefinitionInvalidException before
                    // anything is saved.
                    monthlyCapturingDefinitionEntity.WageTypes.Add(Entities.LodasWageTypes.Single(w => w.Id == wageTypeId));
                }
            }
            catch (System.InvalidOperationException)
            {
                throw new ExportDefinitionInvalidException("Not all wage types of the monthly capturing definition are existing");
            }

            Entities.SaveChanges();

            // Re-reads the saved definition through the untracked query so the returned DTO
            // carries the full include chain of templates and components.
            return new LodasMonthlyCapturingDefinitionDto(GetLodasMonthlyCapturingDefinitionEntity(monthlyCapturingDefinitionEntity.Id));
        }

        public LodasExportDefinitionDto DeleteExportDefinition(long exportDefinitionId)
        {
            // Tracked loading is required for Remove to work, and the contract export definitions
            // are included so the context holds those related rows when the deletion is saved.
            var existingExportDefinition = GetLodasExportDefinitionEntity(
                exportDefinitionId,
                isLoadingMonthlyCapturingDefinition: false,
                isLoadingContractExportDefinitionsEntities: true,
                isTracking: true
            );

            // The DTO is built before removal so the caller receives the definition's data as it
            // was before deletion.
            var exportDefinitionToReturn = new LodasExportDefinitionDto(existingExportDefinition);

            Entities.LodasExportDefinitionEntities.Remove(existingExportDefinition);

            Entities.SaveChanges();

            return exportDefinitionToReturn;
        }

        /// <summary>
        /// The three flags are independent; with all false the query returns bare, untracked export
        /// definition rows.
        /// </summary>
        private IQueryable<LodasExportDefinitionEntity> GetLodasExportDefinitionEntityQueryable(bool isTracking = false, bool isLoadingMonthlyCapturingDefinition = false, bool isLoadingContractExportDefinitionsEntities = false)
        {
            IQueryable<LodasExportDefinitionEntity> exportDefinitionQueryable = Entities.LodasExportDefinitionEntities;

            if (isLoadingMonthlyCapturingDefinition)
            {
                // The second Include also covers CalculationTemplate, so both paths together load
                // wage types, their templates and the templates' calculation components.
                exportDefinitionQueryable = exportDefinitionQueryable
                    .Include(entity => entity.MonthlyCapturingDefinition.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate))
                    .Include(entity => entity.MonthlyCapturingDefinition.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate.CalculationComponents));
            }

            if (isLoadingContractExportDefinitionsEntities)
            {
                exportDefinitionQueryable = exportDefinitionQueryable.Include(entity => entity.ContractExportDefinitionsEntities);
            }

            if (!isTracking)
            {
                // Untracked entities are not change-tracked, so anything loaded this way must not
                // be modified expecting SaveChanges to persist it.
                exportDefinitionQueryable = exportDefinitionQueryable.AsNoTracking();
            }

            return exportDefinitionQueryable;
        }

        /// <summary>
        /// Unlike the export definition query, wage types with templates and components are always
        /// included here; only tracking is selectable.
        /// </summary>
        private IQueryable<LodasMonthlyCapturingDefinitionEntity> GetLodasMonthlyCapturingDefinitionQueryable(bool isTracking)
        {
            IQueryable<LodasMonthlyCapturingDefinitionEntity> monthlyCapturingDefinitionQueryable = Entities.LodasMonthlyCapturingDefinitionEntities
                .Include(entity => entity.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate))
                .Include(entity => entity.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate.CalculationComponents));

            if (!isTracking)
            {
                monthlyCapturingDefinitionQueryable = monthlyCapturingDefinitionQueryable.AsNoTracking();
            }

            return monthlyCapturingDefinitionQueryable;
        }

        private LodasExportDefinitionEntity GetLodasExportDefinitionEntity(
            long id,
            bool isTracking = false,
            bool isLoadingMonthlyCapturingDefinition = false,
            bool isLoadingContractExportDefinitionsEntities = false
        )
        {
            var exportDefinition = GetLodasExportDefinitionEntityQueryable(isTracking,
                    isLoadingMonthlyCapturingDefinition,
                    isLoadingContractExportDefinitionsEntities
                )
                .FirstOrDefault(entity => entity.Id == id);

            if (exportDefinition == null)
            {
                throw new ExportDefinitionNotFoundException();
            }

            return exportDefinition;
        }

        private LodasMonthlyCapturingDefinitionEntity GetLodasMonthlyCapturingDefinitionEntity(long id, bool isTracking = false)
        {
            var monthlyCapturingDefinition = GetLodasMonthlyCapturingDefinitionQueryable(isTracking).FirstOrDefault(entity => entity.Id == id);

            if (monthlyCapturingDefinition == null)
            {
                throw new MonthlyCapturingDefinitionNotFoundException();
            }

            return monthlyCapturingDefinition;
        }

        /// <summary>
        /// Passes when every row either has a different number or is the definition being edited.
        /// Example: rows (Id 1, Number 10) and (Id 2, Number 20); editing Id 2 to Number 10 fails
        /// on row 1 and throws, while editing Id 1 to Number 10 passes. With no id, as on create,
        /// only the number comparison can pass, and an empty table always passes.
        /// </summary>
        private void CheckIsNumberUnique(long number, long? exportDefinionId = null)
        {
            if (!Entities.LodasExportDefinitionEntities.All(x => x.Number != number || x.Id == exportDefinionId))
            {
                throw new NumberIsAlreadyUsedException();
            }
        }
    }
}
