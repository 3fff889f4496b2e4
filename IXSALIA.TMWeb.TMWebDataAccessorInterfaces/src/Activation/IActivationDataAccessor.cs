using IXSALIA.TMWeb.TMWebModel.Activation;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Activation
{
    /// <summary>
    /// Stores activation keys. Reads return only the latest saved key, so saving a new key
    /// supersedes the earlier ones.
    /// </summary>
    public interface IActivationDataAccessor
    {
        /// <summary>
        /// Saves the activation key in the database.
        /// </summary>
        /// <param name="activationKey"></param>
        /// <param name="cancellationToken"></param>
        Task SaveActivationKeyAsync(ActivationKey activationKey, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the latest activation key from the database.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>the latest activation key</returns>
        Task<ActivationKey> GetLatestActivationKeyAsync(CancellationToken cancellationToken = default);
    }
}
