/*
 * Keeps per-user lists of staff and contracts hidden in the configuration analysis. A hidden
 * object is identified by analysis type, error type, object kind and object id; setting visibility
 * deletes a matching record to show the object or creates one to hide it. The getter maps each
 * record of a user to a DTO. The context's existence checks on the user, and when creating on the
 * referenced staff or contract, run before anything is saved.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebException.ConfigurationAnalysis;
using IXSALIA.TMWeb.TMWebModel.ConfigurationAnalysis;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class ConfigurationAnalysisDataAccessor : BaseDataAccessor, IConfigurationAnalysisDataAccessor
    {
        #region Constructor

        public ConfigurationAnalysisDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        #endregion

        #region Methods

        #region public methods

        /// <summary>
        /// Data changes in only two cases: a visible request for a hidden object, or a hide request
        /// for an object not yet hidden. Requests that already match the stored state return
        /// without saving.
        /// </summary>
        public async Task SetVisibilityOfSpecificObjectInConfigurationAnalysisOfUserAsync(long userId, ConfigurationAnalysisType configurationAnalysisType, ConfigurationErrorType errorType, ObjectToHideForConfigurationAnalysisType objectToHideForConfigurationAnalysisType, long idOfObject, bool isVisible, CancellationToken cancellationToken = default)
        {
            // Runs the context's user existence check before the SingleAsync load below.
            await Entities.CheckIsUserExistingAsync(userId, cancellationToken);
            User userAsEntity = await Entities.User
                .Include(x => x.HiddenObjectsInConfigurationAnalysis)
                .SingleAsync(x => x.Id == userId, cancellationToken);

            // Matching runs in memory over the loaded collection, where the Get methods of each
            // record are called; more than one match makes SingleOrDefault throw.
            HiddenObjectInConfigurationAnalysis existingHiddenObject = userAsEntity
                .HiddenObjectsInConfigurationAnalysis
                .ToArray()
                .SingleOrDefault(x => x.ConfigurationAnalysisType == configurationAnalysisType
                                      && x.ErrorType == errorType
                                      && x.GetObjectToHideForConfigurationAnalysisType() == objectToHideForConfigurationAnalysisType
                                      && x.GetIdOfObject() == idOfObject);
            if (existingHiddenObject != null)
            {
                // A hide request for an already hidden object falls through and saves nothing.
                if (isVisible)
                {
                    Entities.Entry(existingHiddenObject).State = EntityState.Deleted;
                    await Entities.SaveChangesAsync(cancellationToken);
                    return;
                }
            }
            else
            {
                if (isVisible)
                {
                    return;
                }
                // The staff or contract existence check for the id runs while the record is built,
                // before anything is added or saved.
                HiddenObjectInConfigurationAnalysis newHiddenObject = await GenerateHiddenObjectInConfigurationAnalysisAsync(configurationAnalysisType, errorType, objectToHideForConfigurationAnalysisType, idOfObject, cancellationToken);
                userAsEntity.HiddenObjectsInConfigurationAnalysis.Add(newHiddenObject);
                await Entities.SaveChangesAsync(cancellationToken);
            }
        }

        private async Task<HiddenObjectInConfigurationAnalysis> GenerateHiddenObjectInConfigurationAnalysisAsync(ConfigurationAnalysisType configurationAnalysisType, ConfigurationErrorType errorType, ObjectToHideForConfigurationAnalysisType objectToHideForConfigurationAnalysisType, long idOfObject, CancellationToken cancellationToken = default)
        {
            HiddenObjectInConfigurationAnalysis existingHiddenObject;
            // Only Staff and Contract have record types; the object id goes into StaffId or
            // ContractId depending on the kind.
            switch (objectToHideForConfigurationAnalysisType)
            {
                case ObjectToHideForConfigurationAnalysisType.Staff:
                    await Entities.CheckIsStaffExistingAsync(idOfObject, cancellationToken);
                    existingHiddenObject = new HiddenStaffInConfigurationAnalysis {StaffId = idOfObject};
                    break;
                case ObjectToHideForConfigurationAnalysisType.Contract:
                    await Entities.CheckIsContractExistingAsync(idOfObject, cancellationToken);
                    existingHiddenObject = new HiddenContractInConfigurationAnalysis {ContractId = idOfObject};
                    break;
                default:
                    throw new System.NotSupportedException();
            }
            // Both types are set on the record so a later lookup in the setter can match it
            // together with kind and id.
            existingHiddenObject.ConfigurationAnalysisType = configurationAnalysisType;
            existingHiddenObject.ErrorType = errorType;
            return existingHiddenObject;
        }

        public async Task<IEnumerable<HiddenObjectInConfigurationAnalysisDto>> GetHiddenObjectsInConfigurationAnalysisOfUserAsync(long userId, CancellationToken cancellationToken = default)
        {
            await Entities.CheckIsUserExistingAsync(userId, cancellationToken);
            // The same user check runs first; the user's hidden-object collection is loaded
            // eagerly and every record is converted with ToDto.
            User u = await Entities.User.Include(x => x.HiddenObjectsInConfigurationAnalysis).FirstAsync(x => x.Id == userId, cancellationToken);

            IList<HiddenObjectInConfigurationAnalysisDto> result = new List<HiddenObjectInConfigurationAnalysisDto>();
            foreach (HiddenObjectInConfigurationAnalysis hiddenObject in u.HiddenObjectsInConfigurationAnalysis.ToArray())
            {
                result.Add(hiddenObject.ToDto());
            }
            return result;
        }

        #endregion

        #endregion
    }
}
