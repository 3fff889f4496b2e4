/*
 * Reports, for an absence cause or a premium definition, the entity's
 * IsUsedInAnyCalculationComponentEntity value. Before reading that value, it loads the record
 * untracked with its Dalug, Lodas and Lexware calculation component collections included. An id
 * that matches no record throws a not-found exception instead of returning a result.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.WageType;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebException.Absence;
using IXSALIA.TMWeb.TMWebException.Premium;
using System.Data.Entity;
using System.Linq;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.WageType
{
    public class WageTypeDataAccessor : BaseDataAccessor, IWageTypeDataAccessor
    {
        #region Constructors

        public WageTypeDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        #endregion

        #region Public Methods

        public bool IsAbsenceCauseUsedInAnyCalculationTemplateOfWageType(long absenceCauseId)
        {
            // A missing id is reported as an error rather than as false, so callers can tell "not
            // used" from "does not exist".
            var absenceCauseEntity = GetAbsenceCauseQueryableWithLoadedCalculationComponentEntities().FirstOrDefault(entity => entity.Id == absenceCauseId);
            if (absenceCauseEntity == null)
            {
                throw new AbsenceCauseNotFoundException(absenceCauseId);
            }

            var isUsedInAnyCalculationComponentEntity = absenceCauseEntity.IsUsedInAnyCalculationComponentEntity;
            return isUsedInAnyCalculationComponentEntity;
        }

        public bool IsPremiumDefinitionUsedInAnyCalculationTemplateOfWageType(long premiumDefinitionId)
        {
            var premiumDefinitionEntity = GetPremiumDefinitionQueryableWithLoadedCalculationComponentEntities().FirstOrDefault(entity => entity.Id == premiumDefinitionId);
            if (premiumDefinitionEntity == null)
            {
                // Unlike the absence cause check, this exception carries no id.
                throw new PremiumDefinitionNotFoundException();
            }

            var isUsedInAnyCalculationComponentEntity = premiumDefinitionEntity.IsUsedInAnyCalculationComponentEntity;
            return isUsedInAnyCalculationComponentEntity;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// All three collections are included so the loaded entity holds every listed system's
        /// components when its usage property is read; AsNoTracking fits because the result is only
        /// read.
        /// </summary>
        private IQueryable<AbsenceCause> GetAbsenceCauseQueryableWithLoadedCalculationComponentEntities()
        {
            var queriable = Entities.AbsenceCause.AsNoTracking()
                .Include(entity => entity.DalugCalculationComponentEntities)
                .Include(entity => entity.LodasCalculationComponentEntities)
                .Include(entity => entity.LexwareCalculationComponentEntities);
            return queriable;
        }

        /// <summary>
        /// Mirrors the absence cause query for premium definitions, with the same three component
        /// collections and no tracking.
        /// </summary>
        private IQueryable<PremiumDefinition> GetPremiumDefinitionQueryableWithLoadedCalculationComponentEntities()
        {
            var queriable = Entities.PremiumDefinitions.AsNoTracking()
                .Include(entity => entity.DalugCalculationComponentEntities)
                .Include(entity => entity.LodasCalculationComponentEntities)
                .Include(entity => entity.LexwareCalculationComponentEntities);
            return queriable;
        }

        #endregion
    }
}
