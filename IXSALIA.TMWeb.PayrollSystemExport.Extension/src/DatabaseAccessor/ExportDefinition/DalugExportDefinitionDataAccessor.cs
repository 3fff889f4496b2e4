using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;

using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Calculation.Specific.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition.Dalug;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Dalug;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebException.General;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.ExportDefinition
{
    #region Interface

    /// <summary>
    /// Accessor for Dalug export definitions. Every write method ends with one SaveChanges on the
    /// shared entities, so any other pending changes in that context are saved along with it.
    /// </summary>
    public class DalugExportDefinitionDataAccessor : BaseDataAccessor, IDalugExportDefinitionDataAccessor
	{
        #region Constructor

        /// <summary>
        /// Creates a new DalugExportDefinitionDataAccessor
        /// </summary>
        /// <param name="entities">the entities to use for access to the data base</param>
        public DalugExportDefinitionDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        #endregion

        #region Methods

        #region GetExportDefinitions & GetExportDefinition
		
        /// <summary>
        /// Gets all dalug export definitions without
        /// monthly capturing definition, properties
        /// used in calculations and contract relations
        /// </summary>
        /// <returns>all exported definitions</returns>
        public IEnumerable<DalugExportDefinitionDto> GetExportDefinitions()
        {
            // The first ToList runs the query so that the DTOs are built in memory rather than
            // translated to SQL. The second ToList hands out a finished list instead of a deferred
            // sequence.
            return this.GetDalugExportDefinitionEntityQueryable(isTracking: false, isLoadingMonthlyCapturingDefinition: false, isLoadingContractExportDefinitionsEntities: false)
                .ToList()
                .Select(exportDefinition => new DalugExportDefinitionDto(exportDefinition))
                .ToList();
        }

        /// <summary>
        /// Gets the dalug export definition with the given id,
        /// including its monthly capturing definition, without
        /// contracts relations
        /// </summary>
        /// <param name="exportDefinitionId">the id of the export definition to retrieve</param>
        /// <returns>the found export definition</returns>
        public DalugExportDefinitionDto GetExportDefinition(long exportDefinitionId)
        {
            // The entity is read without tracking, so changes made through it are never saved.
            // Throws ExportDefinitionNotFoundException for an unknown id.
            return new DalugExportDefinitionDto(this.GetDalugExportDefinitionEntity(exportDefinitionId, isTracking: false, isLoadingMonthlyCapturingDefinition: true, isLoadingContractExportDefinitionsEntities: false));
        }

        /// <summary>
        /// Gets the <see cref="DalugExportDefinitionForCalculationDto"/> for the export definition with the given id.
        /// The monthly capturing definition with its wage types and calculation components is loaded as well.
        /// </summary>
        /// <param name="exportDefinitionId">the id of the export definition to find</param>
        /// <returns>the <see cref="DalugExportDefinitionForCalculationDto"/> found with the id</returns>
        public DalugExportDefinitionForCalculationDto GetExportDefinitionForCalculation(long exportDefinitionId)
        {
            // Needs the monthly capturing definition with wage types, templates and components, so
            // that flag must stay true for the calculation DTO to be complete.
            return new DalugExportDefinitionForCalculationDto(this.GetDalugExportDefinitionEntity(exportDefinitionId, isTracking: false, isLoadingMonthlyCapturingDefinition: true, isLoadingContractExportDefinitionsEntities: false));
        }

        #endregion

        #region CreateExportDefinition

        /// <summary>
        /// Creates a new export definition (and its monthly capturing definition) from the
        /// given export definition.
        /// </summary>
        /// <param name="exportDefinitionToCreate">the export definition to create</param>
        /// <returns>the created export definition</returns>
        /// <exception cref="ArgumentNullException">if given export definition is null</exception>
        public DalugExportDefinitionDto CreateExportDefinition(CreateDalugExportDefinitionDto exportDefinitionToCreate)
        {
            if (exportDefinitionToCreate == null)
            {
                throw new ArgumentNullException("exportDefinitionToCreate");
            }

            // Checked before anything is added, so a duplicate number throws and leaves nothing
            // pending in the context.
            this.CheckIsNumberUnique(exportDefinitionToCreate.Number);

            // Each new definition always gets its own empty monthly capturing definition, which
            // EditMonthlyCapturingDefinition relies on finding later.
            var addedExportDefinition = this.Entities.DalugExportDefinitionEntities.Add(
                new DalugExportDefinitionEntity()
                {
                    Number = exportDefinitionToCreate.Number,
                    Description = exportDefinitionToCreate.Description,
                    MonthlyCapturingDefinition = new DalugMonthlyCapturingDefinitionEntity()
                });
            // After saving, the generated ids are set on the added entity, so the returned DTO
            // carries them.
            this.Entities.SaveChanges();
            return new DalugExportDefinitionDto(addedExportDefinition);
        }

        #endregion
        #region EditExportDefinition

        /// <summary>
        /// Edits an existing dalug export definition (without its monthly capturing definition).
        /// </summary>
        /// <param name="exportDefinitionToEdit">the export definition to edit</param>
        /// <returns>the edited export definition</returns>
        /// <exception cref="ArgumentNullException">if given export definition is null</exception>
        /// <exception cref="ExportDefinitionNotFoundException">if the export definition cannot be found</exception>
        public DalugExportDefinitionDto EditExportDefinition(EditDalugExportDefinitionDto exportDefinitionToEdit)
        {
            if (exportDefinitionToEdit == null)
            {
                throw new ArgumentNullException("exportDefinitionToEdit");
            }

            // The definition's own id is passed so that keeping its current number does not count
            // as a clash. The uniqueness check runs before the lookup, so an unused number for an
            // unknown id still ends in ExportDefinitionNotFoundException.
            this.CheckIsNumberUnique(exportDefinitionToEdit.Number, exportDefinionId: exportDefinitionToEdit.Id);
            // Tracking is needed here because the changes below are written back by SaveChanges.
            var exportDefinitionEntity = this.GetDalugExportDefinitionEntity(exportDefinitionToEdit.Id, isTracking: true, isLoadingMonthlyCapturingDefinition: false, isLoadingContractExportDefinitionsEntities: false);

            exportDefinitionEntity.Number = exportDefinitionToEdit.Number;
            exportDefinitionEntity.Description = exportDefinitionToEdit.Description;

            this.Entities.SaveChanges();
            return new DalugExportDefinitionDto(exportDefinitionEntity);
        }

        #endregion
        #region EditMonthlyCapturingDefinition

        /// <summary>
        /// Edits the monthly capturing definition of an existing export definition
        /// </summary>
        /// <param name="exportDefinitionId">the id of the export definition to get the monthly capturing definition from</param>
        /// <param name="monthlyCapturingDefinitionToEdit">the edited monthly capturing definition</param>
        /// <returns>the edited monthly capturing definition</returns>
        /// <exception cref="ArgumentNullException">if the given monthly capturing definition is null</exception>
        /// <exception cref="MonthlyCapturingDefinitionNotFoundException">if the monthly capturing definition 
        /// could not be found</exception>
        /// <exception cref="ExportDefinitionInvalidException">if not all wage types are existing</exception>
        public DalugMonthlyCapturingDefinitionDto EditMonthlyCapturingDefinition(long exportDefinitionId, EditDalugMonthlyCapturingDefinitionDto monthlyCapturingDefinitionToEdit)
        {
            // The lookup below uses exportDefinitionId as the id of the monthly capturing
            // definition itself.
            CheckUtils.EnsureNotNull(monthlyCapturingDefinitionToEdit);

            var monthlyCapturingDefinitionEntity = this.GetDalugMonthlyCapturingDefinitionEntity(exportDefinitionId, isTracking: true);

            // The wage type list is replaced, not merged: an empty WageTypeIds list leaves the
            // definition with no wage types.
            monthlyCapturingDefinitionEntity.WageTypes.Clear();
            try
            {
                // A duplicate id adds the same wage type entity again.
                foreach (var wageTypeId in monthlyCapturingDefinitionToEdit.WageTypeIds)
                {
                    // Single throws InvalidOperationException when an id matches no wage type, and
                    // it runs one query per id.
                    monthlyCapturingDefinitionEntity.WageTypes.Add(this.Entities.DalugWageTypes.Single(w => w.Id == wageTypeId));
                }
            }
            catch (InvalidOperationException)
            {
                // The clear above has already changed the tracked entity, and that change stays
                // pending in the context when this is thrown.
                throw new ExportDefinitionInvalidException("Not all wage types of the monthly capturing definition are existing");
            }

            this.Entities.SaveChanges();
            // Read again untracked after saving, so the DTO has the wage types with their
            // templates and components loaded.
            DalugMonthlyCapturingDefinitionEntity monthlyCapturingDefinitionEntityFromDatabase = this.GetDalugMonthlyCapturingDefinitionEntity(monthlyCapturingDefinitionEntity.Id, isTracking: false);
            return new DalugMonthlyCapturingDefinitionDto(monthlyCapturingDefinitionEntityFromDatabase);
        }

        #endregion
        #region DeleteExportDefinition

        /// <summary>
        /// Deletes an existing dalug export definition identified by the given id.
        /// </summary>
        /// <param name="exportDefinitionId">the id of the export definition to delete</param>
        /// <returns>the deleted export definition</returns>
        /// <exception cref="ExportDefinitionNotFoundException">if the export definition to delete cannot be found</exception>
        public DalugExportDefinitionDto DeleteExportDefinition(long exportDefinitionId)
        {
            // The contract relations are loaded so the context knows of them when the definition
            // is removed.
            var exportDefinitionEntity = this.GetDalugExportDefinitionEntity(exportDefinitionId, isTracking: true, isLoadingMonthlyCapturingDefinition: false, isLoadingContractExportDefinitionsEntities: true);
            // The DTO is built before Remove and SaveChanges, so the caller still gets the values
            // of the deleted row.
            var exportDefinitionDto = new DalugExportDefinitionDto(exportDefinitionEntity);
            this.Entities.DalugExportDefinitionEntities.Remove(exportDefinitionEntity);

            this.Entities.SaveChanges();
            return exportDefinitionDto;
        }

        #endregion
        #region Helpers
        #region Entity

        /// <summary>
        /// Gets the dalug export definition entity with the given id
        /// </summary>
        /// <param name="id">the id of the entity to retrieve</param>
        /// <param name="isTracking">flag which determines whether or not the entity should be tracked</param>
        /// <param name="isLoadingMonthlyCapturingDefinition">flag determining whether to load monthly capturing definition</param>
        /// <param name="isLoadingContractExportDefinitionsEntities">flag determining whether to load the contract export definition entities</param>
        /// <returns>the dalug export definition entity with the given id</returns>
        /// <exception cref="ExportDefinitionNotFoundException">if the requested entity cannot be found</exception>
        private DalugExportDefinitionEntity GetDalugExportDefinitionEntity(long id, bool isTracking, bool isLoadingMonthlyCapturingDefinition, bool isLoadingContractExportDefinitionsEntities)
        {
            // Uses FirstOrDefault rather than Single so that a missing id can be turned into the
            // domain exception below.
            DalugExportDefinitionEntity exportDefinitionEntity = this.GetDalugExportDefinitionEntityQueryable(isTracking, isLoadingMonthlyCapturingDefinition, isLoadingContractExportDefinitionsEntities)
                .FirstOrDefault(entity => entity.Id == id);

            if (exportDefinitionEntity == null)
            {
                throw new ExportDefinitionNotFoundException();
            }

            return exportDefinitionEntity;
        }

        /// <summary>
        /// Gets the dalug monthly capturing definition entity with the given id
        /// </summary>
        /// <param name="id">the id of the entity to retrieve</param>
        /// <returns>the dalug monthly capturing definition entity with the given id</returns>
        /// <exception cref="MonthlyCapturingDefinitionNotFoundException">if the requested entity cannot be found</exception>
        private DalugMonthlyCapturingDefinitionEntity GetDalugMonthlyCapturingDefinitionEntity(long id, bool isTracking)
        {
            DalugMonthlyCapturingDefinitionEntity monthlyCapturingDefinitionEntity = this.GetDalugMonthlyCapturingDefinitionQueryable(isTracking)
                .FirstOrDefault(entity => entity.Id == id);

            if (monthlyCapturingDefinitionEntity == null)
            {
                throw new MonthlyCapturingDefinitionNotFoundException();
            }

            return monthlyCapturingDefinitionEntity;
        }

        /// <summary>
        /// Gets a queryable over all dalug export definition entities
        /// </summary>
        /// <param name="isTracking">flag which determines whether or not the entities should be tracked</param>
        /// <param name="isLoadingMonthlyCapturingDefinition">flag which determines whether the monthly capturing definition is to load</param>
        /// <param name="isLoadingContractExportDefinitionsEntities">flag which determines whether the contract export definition entities are 
        /// to load</param>
        /// <returns>a queryable over all dalug export definition entities</returns>
        private IQueryable<DalugExportDefinitionEntity> GetDalugExportDefinitionEntityQueryable(bool isTracking, bool isLoadingMonthlyCapturingDefinition, bool isLoadingContractExportDefinitionsEntities)
        {
            IQueryable<DalugExportDefinitionEntity> exportDefinitionEntityQueryable = this.Entities.DalugExportDefinitionEntities;

            if (isLoadingMonthlyCapturingDefinition)
            {
            // The two includes give the whole path from the monthly capturing definition through
            // wage types and their calculation templates down to the calculation components.
            exportDefinitionEntityQueryable =
                exportDefinitionEntityQueryable
                .Include(entity => entity.MonthlyCapturingDefinition.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate))
                .Include(entity => entity.MonthlyCapturingDefinition.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate.CalculationComponents));
            }

            if (isLoadingContractExportDefinitionsEntities)
            {
                exportDefinitionEntityQueryable =
                    exportDefinitionEntityQueryable
                    .Include(entity => entity.ContractExportDefinitionsEntities);
            }

            // AsNoTracking comes after the includes. Untracked entities are never saved by
            // SaveChanges, so callers that edit must ask for tracking.
            if (!isTracking)
            {
                exportDefinitionEntityQueryable = exportDefinitionEntityQueryable.AsNoTracking();
            }

            return exportDefinitionEntityQueryable;
        }

        /// <summary>
        /// Gets a queryable over all dalug monthly capturing definition entities
        /// </summary>
        /// <param name="isTracking">flag which determines whether or not the entities should be tracked</param>
        /// <returns>a queryable over all dalug monthly capturing definition entities</returns>
        private IQueryable<DalugMonthlyCapturingDefinitionEntity> GetDalugMonthlyCapturingDefinitionQueryable(bool isTracking)
        {
            IQueryable<DalugMonthlyCapturingDefinitionEntity> query =
                this.Entities.DalugMonthlyCapturingDefinitionEntities
                .Include(entity => entity.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate))
                .Include(entity => entity.WageTypes.Select(wageTypeEntity => wageTypeEntity.CalculationTemplate.CalculationComponents));

            if (!isTracking)
            {
                query = query.AsNoTracking();
            }

            return query;
        }

        /// <summary>
        /// Checks whether the given number has not been used yet.
        /// </summary>
        /// <param name="number">The number to check.</param>
        /// <exception cref="NumberIsAlreadyUsedException">If the given number has already been used.</exception>
        private void CheckIsNumberUnique(long number, long? exportDefinionId = null)
        {
            // All is true on an empty table. A row passes when its number differs or when it is
            // the definition being edited. When exportDefinionId is null, x.Id == null is never
            // true, so any equal number fails. Example: number 5, id 3 editing itself passes, but
            // a row with id 4 and number 5 throws.
            bool allNumberAreNotEqualOrHaveSameId = this.Entities.DalugExportDefinitionEntities.All(x => x.Number != number || x.Id == exportDefinionId);
            if (!allNumberAreNotEqualOrHaveSameId)
            {
                throw new NumberIsAlreadyUsedException();
            }
        }
            
            #endregion
            #endregion
        #endregion
    }
    #endregion
}
