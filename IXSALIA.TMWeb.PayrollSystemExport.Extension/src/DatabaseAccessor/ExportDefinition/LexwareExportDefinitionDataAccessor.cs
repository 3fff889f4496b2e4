using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Lexware;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.General;
using System;
using System.Data.Entity;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Lexware;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.ExportDefinition
{
    public class LexwareExportDefinitionDataAccessor : BaseDataAccessor, ILexwareExportDefinitionDataAccessor
    {
        public LexwareExportDefinitionDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        public IEnumerable<LexwareExportDefinitionDto> GetExportDefinitions()
        {
            // The first ToList runs the query, so the DTO constructor runs in memory, not as SQL.
            // Related entities are not loaded, so the DTOs only see scalar fields.
            return GetLexwareExportDefinitionEntityQueryable(false, false, false)
                .ToList().Select(exportDefinition => new LexwareExportDefinitionDto(exportDefinition)).ToList();
        }

        public LexwareExportDefinitionDto GetExportDefinition(long exportDefinitionId)
        {
            // The monthly capturing definition and its wage types are loaded because the DTO can
            // read them; the entity is untracked, so it is read-only.
            return new LexwareExportDefinitionDto(GetLexwareExportDefinitionEntity(exportDefinitionId, false, true, false));
        }

        public LexwareExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId)
        {
            return new LexwareExportDefinitionForCalculationDto(GetLexwareExportDefinitionEntity(exportDefinitionId, false, true, false));
        }

        public LexwareExportDefinitionDto CreateExportDefinition(CreateLexwareExportDefinitionDto exportDefinitionToCreate)
        {
            if (exportDefinitionToCreate == null)
            {
                throw new ArgumentNullException(nameof(exportDefinitionToCreate));
            }

            
            // The check and the insert are separate database round trips, so two concurrent
            // creates with the same number can both pass the check.
            CheckIsNumberUnique(exportDefinitionToCreate.Number);



            // Add returns the same instance, and SaveChanges fills in its generated Id before the
            // DTO is built.
            var createdExportDefinitionInDb = Entities.LexwareExportDefinitionEntities.Add(new TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware.LexwareExportDefinitionEntity
            {
                Number = exportDefinitionToCreate.Number,
                Description = exportDefinitionToCreate.Description,
                MonthlyCapturingDefinition = new TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware.LexwareMonthlyCapturingDefinitionEntity() // mustn't be null, otherwise an SQLException will be thrown
            });

            Entities.SaveChanges();

            return new LexwareExportDefinitionDto(createdExportDefinitionInDb);
        }

        public LexwareExportDefinitionDto EditExportDefinition(EditLexwareExportDefinitionDto exportDefinitionToEdit)
        {
            if (exportDefinitionToEdit == null)
            {
                throw new ArgumentNullException(nameof(exportDefinitionToEdit));
            }

            CheckIsNumberUnique(exportDefinitionToEdit.Number, exportDefinitionToEdit.Id);

            // The uniqueness check runs before the lookup, so an unknown Id with a number that is
            // still free throws ExportDefinitionNotFoundException. Tracking is required for the
            // property changes to be saved.
            var lexwareExportDefinitionEntityToEdit = GetLexwareExportDefinitionEntity(exportDefinitionToEdit.Id, true, false, false);

            lexwareExportDefinitionEntityToEdit.Number = exportDefinitionToEdit.Number;
            lexwareExportDefinitionEntityToEdit.Description = exportDefinitionToEdit.Description;

            Entities.SaveChanges();

            return new LexwareExportDefinitionDto(lexwareExportDefinitionEntityToEdit);
        }

        public LexwareMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditLexwareMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit)
        {
            CheckUtils.EnsureNotNull(monthlyCapturingDefinitionToEdit);

            // Setting the ID to the export definition's ID only finds the row if each monthly
            // capturing definition shares its export definition's key; the create path never
            // assigns one explicitly.
            Int64 monthlyCapturingDefinitionId = exportDefinitionId; // The monthly capturing definition's ID is equal to their corresponding export definition ID
            var monthlyCapturingDefinitionToUpdateInDb = GetLexwareMonthlyCapturingDefinitionEntity(monthlyCapturingDefinitionId, true);

            // The clear runs before the lookups, so any requested ID that is missing leaves the
            // tracked collection emptied; nothing is written because the exception leaves before
            // SaveChanges.
            monthlyCapturingDefinitionToUpdateInDb.WageTypes.Clear(); // Deletes all assigned wage types to be able to rewrite the existing ones

            try
            {
                // An empty ID list leaves the definition with no wage types. A duplicated ID adds
                // the same tracked entity twice, so the collection holds it once.
                foreach (Int64 wageTypeId in monthlyCapturingDefinitionToEdit.WageTypeIds)
                {
                    // Single throws InvalidOperationException when no wage type has the ID, which
                    // the catch below turns into ExportDefinitionInvalidException. It runs one
                    // query per ID, so a list of 20 IDs costs 20 round trips.
                    monthlyCapturingDefinitionToUpdateInDb.WageTypes.Add(Entities.LexwareWageTypes.Single(w => w.Id == wageTypeId)); // Includes all the wage types that should be assigned
                }
            }
            catch (InvalidOperationException)
            {
                throw new ExportDefinitionInvalidException("Not all wage types of the monthly capturing definition are existing");
            }
            
            Entities.SaveChanges();

            // Re-read monthly capturing definition to include newly created wage types
            var newDbEntity = GetLexwareMonthlyCapturingDefinitionEntity(monthlyCapturingDefinitionToUpdateInDb.Id, false);
            var newResult = new LexwareMonthlyCapturingDefinitionDto(newDbEntity);
            return newResult;
        }

        public LexwareExportDefinitionDto DeleteExportDefinition(long exportDefinitionId)
        {
            // Tracking is required so that Remove and SaveChanges act on this entity; the contract
            // export definitions are loaded along with it.
            var lexwareExportDefinitionEntityToDelete = GetLexwareExportDefinitionEntity(exportDefinitionId, true, false, true);
            // The DTO is built before Remove, so the caller gets the values the definition had
            // before deletion.
            var result = new LexwareExportDefinitionDto(lexwareExportDefinitionEntityToDelete);

            Entities.LexwareExportDefinitionEntities.Remove(lexwareExportDefinitionEntityToDelete); // Deletion of monthly capturing definition and wage types are handled by database

            Entities.SaveChanges();

            return result;
        }

        #region helper functions

        /// <summary>
        /// Gets a queryable of the export definitions with the requested related entities included.
        /// </summary>
        private IQueryable<TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware.LexwareExportDefinitionEntity> GetLexwareExportDefinitionEntityQueryable(bool isTracking, bool isLoadingMonthlyCapturingDefinition, bool isLoadingContractExportDefinitionsEntities)
        {
            // Each flag adds an Include or AsNoTracking. An untracked query with no flags loads
            // only the scalar columns of the definitions.
            IQueryable<TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware.LexwareExportDefinitionEntity> queryable = Entities.LexwareExportDefinitionEntities;

            // Join monthly capturing definition and calculation of wage types
            if (isLoadingMonthlyCapturingDefinition)
            {
                queryable = queryable
                    .Include(entity => entity.MonthlyCapturingDefinition.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate)) // Includes calculation entities
                    .Include(entity => entity.MonthlyCapturingDefinition.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate.CalculationComponents));  // Includes calculation components entities
            }

            // Join contract export definition entities
            if (isLoadingContractExportDefinitionsEntities)
            {
                queryable = queryable.Include(entity => entity.ContractExportDefinitionsEntities);
            }

            if (!isTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            return queryable;
        }

        /// <summary>
        /// Gets a single export definition by the given ID. 
        /// </summary>
        /// <param name="id">ID of the export definition one wants to get</param>
        /// <param name="isTracking">True, if changes are saved back to database by Entity Framework</param>
        /// <param name="isLoadingMonthlyCapturingDefinition">True, if both monthly capturing definition (one-to-one dependency) and assigned wage types are loaded (one-to-many dependency)</param>
        /// <param name="isLoadingContractExportDefinitionsEntities">True, if contract export definitions are loaded (one-to-many dependency)</param>
        /// <returns>Single export definition by the given ID</returns>
        private TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware.LexwareExportDefinitionEntity GetLexwareExportDefinitionEntity(Int64 id, bool isTracking, bool isLoadingMonthlyCapturingDefinition, bool isLoadingContractExportDefinitionsEntities)
        {
            // FirstOrDefault returns null on no match, which is turned into a domain exception, so
            // callers never get null back.
            var exportDefinitionEntity = GetLexwareExportDefinitionEntityQueryable(isTracking, isLoadingMonthlyCapturingDefinition, isLoadingContractExportDefinitionsEntities).FirstOrDefault(entity => entity.Id == id);
            
            if (exportDefinitionEntity == null)
            {
                throw new ExportDefinitionNotFoundException();
            }

            return exportDefinitionEntity;
        }

        private TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware.LexwareMonthlyCapturingDefinitionEntity GetLexwareMonthlyCapturingDefinitionEntity(Int64 id, bool isTracking)
        {
            // The Includes are always applied, so wage types, templates and components load on
            // every lookup, including tracked ones used for editing.
            var lexwareMonthlyCapturingDefinition = GetLexwareMonthlyCapturingDefinitionQueryable(isTracking).FirstOrDefault(entity => entity.Id == id);
            
            if (lexwareMonthlyCapturingDefinition == null)
            {
                throw new MonthlyCapturingDefinitionNotFoundException();
            }

            return lexwareMonthlyCapturingDefinition;
        }

        private IQueryable<TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware.LexwareMonthlyCapturingDefinitionEntity> GetLexwareMonthlyCapturingDefinitionQueryable(bool isTracking)
        {
            IQueryable<TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware.LexwareMonthlyCapturingDefinitionEntity> queryable = Entities.LexwareMonthlyCapturingDefinitionEntities
                .Include(entity => entity.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate)) // Includes calculation entities
                .Include(entity => entity.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate.CalculationComponents));  // Includes calculation component entities

            if (!isTracking)
            {
                queryable = queryable.AsNoTracking();
            }

            return queryable;
        }



        /// <summary>
        /// Checks against the database if the number is unique. If exportDefinitonId is null or not the ID of the number owner, a NumberIsAlreadyUsed exception is thrown if another export is used with the same number.
        /// </summary>
        private void CheckIsNumberUnique(Int64 number, Int64? exportDefinionId = null)
        {
            // For a create, exportDefinionId is null, so x.Id == null is false for every row and
            // any existing row with the same number fails the check. For an edit, the row being
            // edited is exempt, so keeping its own number passes.
            if (!Entities.LexwareExportDefinitionEntities.All(x => x.Number != number || x.Id == exportDefinionId))
            {
                throw new NumberIsAlreadyUsedException();
            }
        }
        #endregion
    }
}
