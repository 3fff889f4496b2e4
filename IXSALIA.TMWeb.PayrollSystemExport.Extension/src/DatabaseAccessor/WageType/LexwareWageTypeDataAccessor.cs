/*
 * Reads, creates, edits and deletes Lexware wage type records through the Entity Framework context
 * inherited from BaseDataAccessor, and hands results back as DTOs. All reads go through one query
 * builder. It always includes each wage type's calculation template and components, can also pull
 * in their absence causes and premium definitions, and turns change tracking off for read-only
 * callers. Single-record lookups throw a not-found exception instead of returning null. Writes
 * commit with SaveChanges inside each method. An edit removes the old components and builds a new
 * template only when a calculation is supplied.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lexware;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lexware;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;


namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.WageType
{
    public class LexwareWageTypeDataAccessor : BaseDataAccessor, ILexwareWageTypeDataAccessor
    {
        public LexwareWageTypeDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        /// <summary>
        /// Returns every wage type, or only those whose Kind equals the given value when kind is
        /// set. Results are untracked and carry components, but not the components' absence causes
        /// or premium definitions.
        /// </summary>
        public IEnumerable<LexwareWageTypeDto> GetLexwareWageTypes(WageTypeKind? kind = null)
        {
            var query = GetLexwareWageTypeEntityQueryable(false, false);
            // The filter is composed on the IQueryable before ToList, so it becomes part of the
            // SQL query instead of filtering in memory.
            IQueryable<LexwareWageTypeEntity> queryResultCl = kind == null ? query : query.Where(entity => entity.Kind == kind.Value);

            var resultList = queryResultCl.ToList();
            // Parse runs on the entities that were already materialized, in memory.
            var lexwareWageTypeDtos = resultList
                .ToList()
                .Select(wageTypeEntity => LexwareWageTypeDto.Parse(wageTypeEntity))
                .ToList();

            return lexwareWageTypeDtos;
        }

        public DetailedLexwareWageTypeDto GetLexwareWageType(long lexwareWageTypeId)
        {
            // Untracked, but the full template is loaded in the same query, so the detailed DTO
            // can read absence causes and premium definitions without further round trips.
            var wageTypeEntity = GetLexwareWageTypeEntity(lexwareWageTypeId, false, true);

            var detailledLexwageTypeDto = new DetailedLexwareWageTypeDto(wageTypeEntity);

            return detailledLexwageTypeDto;
        }

        public LexwareWageTypeDto CreateLexwareWageType(CreateLexwareWageTypeDto wageTypeToCreate)
        {
            if (wageTypeToCreate == null)
            {
                throw new ArgumentNullException(nameof(wageTypeToCreate));
            }

            var wageTypeDtoEntity = this.Entities.LexwareWageTypes;

            // Add returns the instance passed to it, and SaveChanges writes any store-generated
            // values back into that instance, so the DTO built afterwards reflects the saved row.
            var createdWageTypeEntity = wageTypeDtoEntity.Add(new LexwareWageTypeEntity()
            {
                Name = wageTypeToCreate.Name,
                Kind = wageTypeToCreate.Kind,
                ExternalId = wageTypeToCreate.ExternalId
            });

            this.Entities.SaveChanges();

            return LexwareWageTypeDto.Parse(createdWageTypeEntity);
        }

        public DetailedLexwareWageTypeDto EditLexwareWageType(EditLexwareWageTypeDto wageTypeToEdit)
        {
            if (wageTypeToEdit == null)
            {
                throw new ArgumentNullException(nameof(wageTypeToEdit));
            }

            // Tracking is required here so that the property changes below are detected and
            // written by SaveChanges.
            var existWageTypeEntity = GetLexwareWageTypeEntity(wageTypeToEdit.Id, true, true);
            // A wage type without a template yields an empty sequence, so RemoveRange becomes a
            // no-op instead of failing on null.
            var lexwareCalculationComponentEntitiesToDelete = existWageTypeEntity.CalculationTemplate?.CalculationComponents ?? Enumerable.Empty<LexwareCalculationComponentEntity>();
            // Components are only marked for deletion here. They are removed even when the edit
            // carries no calculation, so in that case the template remains but its components are
            // deleted.
            this.Entities.LexwareCalculationComponents.RemoveRange(lexwareCalculationComponentEntitiesToDelete);

            existWageTypeEntity.ExternalId = wageTypeToEdit.ExternalId;
            existWageTypeEntity.Name = wageTypeToEdit.Name;
            if (wageTypeToEdit.Calculation != null)
            {
                // Assigns a newly built template entity whose components are inserted when the
                // context saves.
                existWageTypeEntity.CalculationTemplate = GenerateLexwareCalculationEntity(wageTypeToEdit.Calculation);
            }

            // One SaveChanges commits the component deletions, the new template and the name and
            // external id changes together.
            this.Entities.SaveChanges();

            return new DetailedLexwareWageTypeDto(existWageTypeEntity);
        }

        public LexwareWageTypeDto DeleteLexwareWageType(long lexwareWageTypeId)
        {
            var existWageTypeEntity = GetLexwareWageTypeEntity(lexwareWageTypeId, true, true);
            // The DTO is taken before Remove and SaveChanges, so the caller gets the values of the
            // record as it was before deletion.
            var existWageTypeDto = LexwareWageTypeDto.Parse(existWageTypeEntity);

            this.Entities.LexwareWageTypes.Remove(existWageTypeEntity);
            this.Entities.SaveChanges();

            return existWageTypeDto;
        }

        private IQueryable<LexwareWageTypeEntity> GetLexwareWageTypeEntityQueryable(bool isTracking, bool isLoadingFullCalculationTemplate)
        {
            // Including the path CalculationTemplate.CalculationComponents also loads the template
            // itself.
            var lexwareWageTypeEntityQueryable = this.Entities.LexwareWageTypes.Include(lexwareWageTypeEntity => lexwareWageTypeEntity.CalculationTemplate.CalculationComponents);
            if (isLoadingFullCalculationTemplate)
            {
                // In Entity Framework 6, Select inside Include is how a path continues through a
                // collection, here from each component to its absence cause and premium
                // definition.
                lexwareWageTypeEntityQueryable = lexwareWageTypeEntityQueryable
                .Include(lexwareWageTypeEntity => lexwareWageTypeEntity.CalculationTemplate.CalculationComponents.Select(x => x.AbsenceCause))
                .Include(lexwareWageTypeEntity => lexwareWageTypeEntity.CalculationTemplate.CalculationComponents.Select(x => x.PremiumDefinition));
            }
            if (!isTracking)
            {
                // Untracked entities are read-only for this context: changes made to them are not
                // saved by SaveChanges.
                lexwareWageTypeEntityQueryable = lexwareWageTypeEntityQueryable.AsNoTracking();
            }

            return lexwareWageTypeEntityQueryable;
        }

        /// <summary>
        /// Loads a lexware wage type entity from the database. Navigation properties that are not included are loaded via EF's lazy loading mechanism when they are accessed.
        /// To prevent N+1 SQL queries, the navigation properties needed should be loaded beforehand either by setting <paramref name="isLoadingFullCalculationTemplate"/> to TRUE or using
        /// <see cref="QueryableExtensions.Include{T, TProperty}(IQueryable{T}, System.Linq.Expressions.Expression{Func{T, TProperty}})"/>
        /// </summary>
        /// <param name="id">Identifier of the lexware wage type entity</param>
        /// <param name="isTracking">If <c>TRUE</c>, loaded lexware wage type entity will be tracked for data modification. If <c>FALSE</c> - only readonly access</param>
        /// <param name="isLoadingFullCalculationTemplate">If <c>TRUE</c>, lexware wage type entity and calculation template's calculation components will be loaded together with their absence causes and premium definitions</param>
        /// <returns>Lexware wage type entity from database</returns>
        /// <exception cref="LexwareWageTypeNotFoundException">Throws an exception when no lexware wage type entity from database is found with the specified identifier</exception>
        private LexwareWageTypeEntity GetLexwareWageTypeEntity(long id, bool isTracking, bool isLoadingFullCalculationTemplate)
        {
            // The lookup is translated to a query that returns at most one row; an unknown id
            // gives null, which is turned into the exception below.
            var lexwareWageTypeEntity = GetLexwareWageTypeEntityQueryable(isTracking, isLoadingFullCalculationTemplate).FirstOrDefault(entity => entity.Id == id);
            if (lexwareWageTypeEntity == null)
            {
                throw new TMWebException.PayrollSystemExport.LexwareWageTypeNotFoundException(id);
            }

            return lexwareWageTypeEntity;
        }

        /// <summary>
        /// Generates a Lexware calculation template entity from a <see cref="CreateCalculationDto"/> object
        /// </summary>
        /// <param name="createCalculationDto">DTO to create Lexware calculation template entity</param>
        /// <returns>Lexware calcualtion template entity</returns>
        private LexwareCalculationEntity GenerateLexwareCalculationEntity(CreateCalculationDto createCalculationDto)
        {
            CheckUtils.EnsureNotNull(createCalculationDto);

            IList<LexwareCalculationComponentEntity> calculationComponentEntities = new List<LexwareCalculationComponentEntity>();
            // Components keep the order in which the DTO lists them.
            foreach (var createCalculationComponentDto in createCalculationDto.Components)
            {
                // Every component always gets both a time-span and a day result object, even when
                // the DTO has none. For example, a DTO with only an absence cause component gives
                // two result objects whose CalculationResultType is null, AbsenceCauseId set, and
                // PremiumDefinitionId and PremiumDefinitionEvaluationType null.
                var lexwareCalculationComponentEntity = new LexwareCalculationComponentEntity()
                {
                    ConnectorType = createCalculationComponentDto.Connector,
                    TimeSpanCalculationResult = new TimeSpanCalculationResultWageTypeComponentEntity()
                    {
                        CalculationResultType = createCalculationComponentDto.TimeSpanCalculationResultComponent?.CalculationResultType
                    },
                    DayCalculationResult = new DayCalculationResultWageTypeComponentEntity()
                    {
                        CalculationResultType = createCalculationComponentDto.DayCalculationResultComponent?.CalculationResultType
                    },
                    AbsenceCauseId = createCalculationComponentDto.AbsenceCauseComponent?.AbsenceCauseId,
                    PremiumDefinitionId = createCalculationComponentDto.PremiumDefinitionComponent?.PremiumDefinitionId,
                    PremiumDefinitionEvaluationType = createCalculationComponentDto.PremiumDefinitionComponent?.EvaluationType
                };

                calculationComponentEntities.Add(lexwareCalculationComponentEntity);
            }

            // Components are attached only through this navigation collection, so adding or
            // assigning the template is enough for all of them to be inserted on save.
            var lexwareCalculationEntity = new LexwareCalculationEntity()
            {
                CalculationComponents = calculationComponentEntities
            };

            return lexwareCalculationEntity;
        }
    }
}
