/*
 * Reads, creates, edits and deletes Lodas wage types through the Entity Framework context held by
 * the base accessor, and returns DTOs rather than entities. Every read goes through one query
 * builder. It always includes the calculation template with its components, and adds on request
 * the components' absence causes and premium definitions, the monthly capturing definitions, and
 * change tracking. List and detail reads are untracked, while edit and delete load tracked
 * entities so that SaveChanges writes their changes. Editing replaces the template's components
 * instead of merging them, using a helper that builds new component entities from the incoming
 * calculation DTO.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.WageType;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Calculation;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.WageType.Lodas;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation.Lodas;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.WageType
{
    public class LodasWageTypeDataAccessor : BaseDataAccessor, ILodasWageTypeDataAccessor
    {
        #region Constructors

        public LodasWageTypeDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only the template and its components are included here, untracked; a null kind returns
        /// wage types of every kind.
        /// </summary>
        public IEnumerable<LodasWageTypeDto> GetLodasWageTypes(WageTypeKind? kind = null)
        {
            var queriable = this.GetLodasWageTypeEntityQueryable(isTracking: false, isLoadingFullCalculationTemplate: false, isLoadingMonthlyCapturingDefinitions: false);
            if (kind.HasValue)
            {
                queriable = queriable.Where(entity => entity.Kind == kind.Value);
            }

            // The query is materialized before mapping, so Parse runs in memory and not inside the
            // database query.
            var wageTypeEntities = queriable.ToList();
            return wageTypeEntities.Select(
                (wageTypeEntity) =>
                    LodasWageTypeDto.Parse(wageTypeEntity)
            ).ToList();
        }

        /// <summary>
        /// Loads everything the detailed DTO may need; an unknown id throws
        /// LodasWageTypeNotFoundException.
        /// </summary>
        public DetailedLodasWageTypeDto GetLodasWageType(long lodasWageTypeId)
        {
            var wageTypeEntity = GetLodasWageTypeEntity(
                lodasWageTypeId,
                isTracking: false,
                isLoadingFullCalculationTemplate: true,
                isLoadingMonthlyCapturingDefinitions: true
            );
            var detailedLodasWageTypeDto = new DetailedLodasWageTypeDto(wageTypeEntity);
            return detailedLodasWageTypeDto;
        }

        public LodasWageTypeDto CreateLodasWageType(CreateLodasWageTypeDto wageTypeToCreate)
        {
            if (wageTypeToCreate == null)
            {
                throw new ArgumentNullException(nameof(wageTypeToCreate));
            }

            var lodasWageTypeDbSet = Entities.LodasWageTypes;
            var lodasWageTypeEntityToCreate = new LodasWageTypeEntity
            {
                Name = wageTypeToCreate.Name,
                Kind = wageTypeToCreate.Kind,
                ExternalId = wageTypeToCreate.ExternalId,
            };
            // Add returns the instance it was given, so Parse below works on the entity that
            // SaveChanges has just written.
            var wageTypeEntity = lodasWageTypeDbSet.Add(lodasWageTypeEntityToCreate);
            Entities.SaveChanges();

            return LodasWageTypeDto.Parse(wageTypeEntity);
        }

        public DetailedLodasWageTypeDto EditLodasWageType(EditLodasWageTypeDto wageTypeToEdit)
        {
            if (wageTypeToEdit == null)
            {
                throw new ArgumentNullException(nameof(wageTypeToEdit));
            }

            // Tracking is needed so that SaveChanges picks up the removals and property changes
            // below; monthly capturing definitions are not loaded.
            var lodasWageTypeEntity = GetLodasWageTypeEntity(wageTypeToEdit.Id, isTracking: true, isLoadingFullCalculationTemplate: true, isLoadingMonthlyCapturingDefinitions: false);

            // Existing components are marked for deletion whether or not a new calculation is
            // supplied, so with a null Calculation the template stays but has no components; Kind
            // is not changed by an edit.
            var calculationComponentsOfLodasCalculationTemplate = lodasWageTypeEntity.CalculationTemplate?.CalculationComponents;
            // A wage type without a template yields an empty sequence, so RemoveRange gets nothing
            // to remove instead of null.
            var lodasCalculationComponentEntitiesToDelete = calculationComponentsOfLodasCalculationTemplate ?? Enumerable.Empty<LodasCalculationComponentEntity>();
            Entities.LodasCalculationComponents.RemoveRange(lodasCalculationComponentEntitiesToDelete);
            lodasWageTypeEntity.ExternalId = wageTypeToEdit.ExternalId;
            lodasWageTypeEntity.Name = wageTypeToEdit.Name;

            if (wageTypeToEdit.Calculation != null)
            {
                // The new template replaces the old one, and all changes are saved together by the
                // single SaveChanges call.
                lodasWageTypeEntity.CalculationTemplate = GenerateLodasCalculationEntity(wageTypeToEdit.Calculation);
            }

            Entities.SaveChanges();
            return new DetailedLodasWageTypeDto(lodasWageTypeEntity);
        }

        public LodasWageTypeDto DeleteLodasWageType(long lodasWageTypeId)
        {
            var lodasWageTypeEntity = GetLodasWageTypeEntity(lodasWageTypeId, isTracking: true, isLoadingFullCalculationTemplate: true, isLoadingMonthlyCapturingDefinitions: true);
            // The DTO is built before removal, so it reflects the wage type as it was stored.
            var lodasWageTypeDto = LodasWageTypeDto.Parse(lodasWageTypeEntity);

            Entities.LodasWageTypes.Remove(lodasWageTypeEntity);
            Entities.SaveChanges();
            return lodasWageTypeDto;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the query without running it, so callers can still filter it. Example:
        /// GetLodasWageTypes passes false three times and gets untracked wage types with template
        /// and components; EditLodasWageType passes true, true, false and gets tracked entities
        /// whose components carry absence cause and premium definition.
        /// </summary>
        private IQueryable<LodasWageTypeEntity> GetLodasWageTypeEntityQueryable(bool isTracking, bool isLoadingFullCalculationTemplate, bool isLoadingMonthlyCapturingDefinitions)
        {
            var lodasWageTypeEntityQueryable = this.Entities.LodasWageTypes
                .Include(lodasWageTypeEntity => lodasWageTypeEntity.CalculationTemplate.CalculationComponents);

            if (isLoadingFullCalculationTemplate)
            {
                lodasWageTypeEntityQueryable = lodasWageTypeEntityQueryable
                    .Include(lodasWageTypeEntity => lodasWageTypeEntity.CalculationTemplate.CalculationComponents.Select(x => x.AbsenceCause))
                    .Include(lodasWageTypeEntity => lodasWageTypeEntity.CalculationTemplate.CalculationComponents.Select(x => x.PremiumDefinition));
            }

            if (isLoadingMonthlyCapturingDefinitions)
            {
                lodasWageTypeEntityQueryable = lodasWageTypeEntityQueryable
                    .Include(lodasWageTypeEntity => lodasWageTypeEntity.MonthlyCapturingDefinitions);
            }

            // Entities from an untracked query are not watched by the context, so changing them
            // and calling SaveChanges writes nothing.
            if (!isTracking)
            {
                lodasWageTypeEntityQueryable = lodasWageTypeEntityQueryable.AsNoTracking();
            }

            return lodasWageTypeEntityQueryable;
        }

        private LodasWageTypeEntity GetLodasWageTypeEntity(long id, bool isTracking, bool isLoadingFullCalculationTemplate, bool isLoadingMonthlyCapturingDefinitions)
        {
            var queriable = GetLodasWageTypeEntityQueryable(isTracking, isLoadingFullCalculationTemplate, isLoadingMonthlyCapturingDefinitions);
            var wageTypeEntity = queriable.FirstOrDefault(entity => entity.Id == id);

            if (wageTypeEntity == null)
            {
                throw new LodasWageTypeNotFoundException(id);
            }

            return wageTypeEntity;
        }

        /// <summary>
        /// Returns a new, unsaved template whose component list keeps the incoming order; nothing
        /// is added to the context here, and it is attached only when the caller assigns it to a
        /// tracked wage type.
        /// </summary>
        private LodasCalculationEntity GenerateLodasCalculationEntity(CreateCalculationDto createCalculationDto)
        {
            CheckUtils.EnsureNotNull(createCalculationDto);

            IList<LodasCalculationComponentEntity> calculationComponents = new List<LodasCalculationComponentEntity>();
            foreach (var calculationComponent in createCalculationDto.Components)
            {
                // Missing sub-components give null through ?., but both result objects are always
                // created. Example: a component with only an absence cause gets its
                // AbsenceCauseId, a null PremiumDefinitionId and EvaluationType, and time-span and
                // day results with a null CalculationResultType.
                var newCalculationComponentEntity = new LodasCalculationComponentEntity
                {
                    ConnectorType = calculationComponent.Connector,
                    TimeSpanCalculationResult = new TimeSpanCalculationResultWageTypeComponentEntity { CalculationResultType = calculationComponent.TimeSpanCalculationResultComponent?.CalculationResultType },
                    DayCalculationResult = new DayCalculationResultWageTypeComponentEntity { CalculationResultType = calculationComponent.DayCalculationResultComponent?.CalculationResultType },
                    AbsenceCauseId = calculationComponent.AbsenceCauseComponent?.AbsenceCauseId,
                    PremiumDefinitionId = calculationComponent.PremiumDefinitionComponent?.PremiumDefinitionId,
                    PremiumDefinitionEvaluationType = calculationComponent.PremiumDefinitionComponent?.EvaluationType
                };
                calculationComponents.Add(newCalculationComponentEntity);
            }

            var calculationEntity = new LodasCalculationEntity
            {
                CalculationComponents = calculationComponents,
            };

            return calculationEntity;
        }

        #endregion
    }
}
