/*
 * Reads, creates, edits and deletes Dalug wage types through the Entity Framework context held by
 * the base accessor, and hands callers DTOs rather than entities. Every read goes through one
 * query builder. It always includes the calculation template's components and can also load their
 * absence causes, premium definitions and the monthly capturing definitions, with change tracking
 * switched off for read-only calls. Edit and delete ask for tracked entities so that SaveChanges
 * writes their changes and removals. A lookup by an id that matches no row raises a not-found
 * exception.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Dalug;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Dalug;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.WageType
{
    public class DalugWageTypeDataAccessor : BaseDataAccessor, IDalugWageTypeDataAccessor
    {
        public DalugWageTypeDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// A null kind returns every wage type; otherwise only those of that kind, with components
        /// loaded but untracked.
        /// </summary>
        public IEnumerable<DalugWageTypeDto> GetDalugWageTypes(WageTypeKind? kind = null)
        {
            var query = GetDalugWageTypeEntityQueryable(false, false, false);

            if (kind != null)
            {
                // Both sides are compared as their underlying integer values rather than as enum
                // values.
                query = query.Where(entity => (int) entity.Kind == (int) kind);
            }
            // The query runs here, so Parse below works on loaded entities in memory and is not
            // part of the SQL.
            var list=  query.ToList();

            var dtoList = list.Select(wageTypeEntity =>
            {
                return DalugWageTypeDto.Parse(wageTypeEntity);
            }).ToList();
            return dtoList;
        }

        public DetailedDalugWageTypeDto GetDalugWageType(long dalugWageTypeId)
        {
            // Loads untracked with absence causes, premium definitions and monthly capturing
            // definitions, so the detailed DTO has the whole graph; throws the not-found exception
            // for an unknown id.
            return new DetailedDalugWageTypeDto(GetDalugWageTypeEntity(dalugWageTypeId,false,true,true));
        }

        public DalugWageTypeDto CreateDalugWageType(CreateDalugWageTypeDto wageTypeToCreate)
        {
            if (wageTypeToCreate == null)
                throw new ArgumentNullException(nameof(wageTypeToCreate));

            DbSet<DalugWageTypeEntity> dbSet = Entities.DalugWageTypes;

            DalugWageTypeEntity entity = new DalugWageTypeEntity()
            {
                Name = wageTypeToCreate.Name,
                Kind = wageTypeToCreate.Kind,
                ExternalId = wageTypeToCreate.ExternalId
            };
            // Parse runs only after SaveChanges, so the DTO is built from the entity as saved.
            var result = dbSet.Add(entity);
            Entities.SaveChanges();
            return DalugWageTypeDto.Parse(result);
        }

        public DetailedDalugWageTypeDto EditDalugWageType(EditDalugWageTypeDto wageTypeToEdit)
        {
            if (wageTypeToEdit == null)
                throw new ArgumentNullException(nameof(wageTypeToEdit));
            // Tracking is on so that the property changes below are detected by SaveChanges;
            // monthly capturing definitions are not needed for an edit and are not loaded.
            var wageType = GetDalugWageTypeEntity(wageTypeToEdit.Id, true, true, false);

            // A wage type without a template yields an empty sequence, so RemoveRange then deletes
            // nothing.
            var existingCalculationComponents = wageType.CalculationTemplate?.CalculationComponents
                                                ?? Enumerable.Empty<DalugCalculationComponentEntity>();
            //We delete the existing calculation components because 
            //the new calculation entities are overriding the existing components in the database
            Entities.DalugCalculationComponentEntities.RemoveRange(existingCalculationComponents);
            //due to the fact the passed in component must not have an id and the client doesn't know which component id is used
            //if it would create super complex logic that updates existing entities to get the correct object it's easier to just delete
            //the existing entities and write the new entities to the database
            wageType.ExternalId = wageTypeToEdit.ExternalId;
            wageType.Name = wageTypeToEdit.Name;
            // With no Calculation given, the old components above are still removed and the
            // existing template is kept with no components left.
            if (wageTypeToEdit.Calculation != null)
                wageType.CalculationTemplate = GenerateDalugCalculationEntity(wageTypeToEdit.Calculation);

            // A single SaveChanges writes the component removals, the name and id changes and the
            // new template together.
            Entities.SaveChanges();
            return new DetailedDalugWageTypeDto(wageType);
        }

        public DalugWageTypeDto DeleteDalugWageType(long dalugWageTypeId)
        {
            // Tracking is required here because Remove only acts on an entity the context is
            // tracking.
            var wageTypeEntity = GetDalugWageTypeEntity(dalugWageTypeId, true, true, true);
            // The DTO is taken before removal so the deleted wage type can still be returned to
            // the caller.
            var wageTypeDto = DalugWageTypeDto.Parse(wageTypeEntity);
            Entities.DalugWageTypes.Remove(wageTypeEntity);
            Entities.SaveChanges();
            return wageTypeDto;
        }

        /// <summary>
        /// Shared by every read. The three flags decide tracking and which related data is loaded
        /// eagerly.
        /// </summary>
        private IQueryable<DalugWageTypeEntity> GetDalugWageTypeEntityQueryable(
            bool isTracking,
            bool isLoadingFullCalculationTemplate,
            bool isLoadingMonthlyCapturingDefinitions)
        {
            // The template's components are always included, whatever the flags say.
            IQueryable<DalugWageTypeEntity> query = Entities.DalugWageTypes
                .Include(dalugWageTypeEntity => dalugWageTypeEntity.CalculationTemplate.CalculationComponents);

            if (isLoadingFullCalculationTemplate)
            {
                query = query
                    .Include(dalugWageTypeEntity =>
                        dalugWageTypeEntity.CalculationTemplate.CalculationComponents.Select(x => x.AbsenceCause))
                    .Include(dalugWageTypeEntity =>
                        dalugWageTypeEntity.CalculationTemplate.CalculationComponents.Select(x =>
                            x.PremiumDefinition));
            }

            if (isLoadingMonthlyCapturingDefinitions)
            {
                query = query
                    .Include(dalugWageTypeEntity => dalugWageTypeEntity.MonthlyCapturingDefinitions);
            }

            if (!isTracking)
            {
                // Untracked results cannot be changed and saved through this context, so callers
                // that modify or delete must pass isTracking as true.
                query = query.AsNoTracking();
            }
            return query;
        }

        private DalugWageTypeEntity GetDalugWageTypeEntity(long id,
            bool isTracking,
            bool isLoadingFullCalculationTemplate, bool isLoadingMonthlyCapturingDefinitions)
        {
            // FirstOrDefault yields null when no row has this id; the check below turns that into
            // DalugWageTypeNotFoundException.
            var wageType = GetDalugWageTypeEntityQueryable(isTracking,
                isLoadingFullCalculationTemplate, isLoadingMonthlyCapturingDefinitions).
                FirstOrDefault(entity => entity.Id == id);
            if (wageType == null)
                throw new DalugWageTypeNotFoundException(id);
            return wageType;
        }

        /// <summary>
        /// Builds a new, unsaved calculation with one component entity per component DTO, in input
        /// order; an empty component list gives a calculation with no components.
        /// </summary>
        private DalugCalculationEntity GenerateDalugCalculationEntity(Model.WageType.Calculation.CreateCalculationDto createCalculationDto)
        {
            CheckUtils.EnsureNotNull(createCalculationDto);
            IList<DalugCalculationComponentEntity> calculationComponentEntities = new List<DalugCalculationComponentEntity>();
            foreach (var calculationComponentDto in createCalculationDto.Components)
            {
                // The time span and day result entities are always created. When the matching DTO
                // part is null, their CalculationResultType is null, and the absence cause and
                // premium fields likewise stay null.
                DalugCalculationComponentEntity calculationComponentEntity = new DalugCalculationComponentEntity()
                {
                    ConnectorType = calculationComponentDto.Connector,
                    TimeSpanCalculationResult = new TimeSpanCalculationResultWageTypeComponentEntity()
                    {
                        CalculationResultType = calculationComponentDto.TimeSpanCalculationResultComponent
                            ?.CalculationResultType
                    },
                    DayCalculationResult = new DayCalculationResultWageTypeComponentEntity()
                    {
                        CalculationResultType = calculationComponentDto.DayCalculationResultComponent
                            ?.CalculationResultType
                    },
                    AbsenceCauseId = calculationComponentDto.AbsenceCauseComponent?.AbsenceCauseId,
                    PremiumDefinitionId = calculationComponentDto.PremiumDefinitionComponent?.PremiumDefinitionId,
                    PremiumDefinitionEvaluationType = calculationComponentDto.PremiumDefinitionComponent?.EvaluationType
                };
                calculationComponentEntities.Add(calculationComponentEntity);
            }
            DalugCalculationEntity calculationEntity = new DalugCalculationEntity()
            {
                CalculationComponents = calculationComponentEntities
            };
            return calculationEntity;
        }
    }
}
