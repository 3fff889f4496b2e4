/*
 * Stores activation keys in a database through an Entity Framework context and reads back the
 * newest one. Each save adds a new row stamped with the current time. Reads order the rows by that
 * stamp and return the latest, throwing when there are none. The accessor owns its context for its
 * whole lifetime, so callers must dispose it.
 */
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces.Activation;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Activation;
using IXSALIA.TMWeb.TMWebException.Activation;
using IXSALIA.TMWeb.TMWebModel.Activation;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor.Activation
{
    public class ActivationDataAccessor : IActivationDataAccessor, IDisposable
    {
        /// <summary>
        /// Set to null on dispose, so any later save or read fails on a null context.
        /// </summary>
        private TMWebEntities entities;
        private bool disposed;

        public ActivationDataAccessor()
        {
            entities = new TMWebEntities();
        }

        public async Task SaveActivationKeyAsync(ActivationKey activationKey, CancellationToken cancellationToken = default)
        {
            var activationEntity = new ActivationEntity()
            {
                ActivationData = activationKey.Key,
                Type = activationKey.Type,
                Date = DateTimeOffset.Now
            };

            entities.Activation.Add(activationEntity);
            // Nothing is written until this call; the token can cancel it.
            await entities.SaveChangesAsync(cancellationToken);
        }

        public async Task<ActivationKey> GetLatestActivationKeyAsync(CancellationToken cancellationToken = default)
        {
            var activationEntity = await entities.Activation
                                           .OrderByDescending(activation => activation.Date)
                                           .FirstOrDefaultAsync(cancellationToken);

            // FirstOrDefaultAsync yields null when the table has no rows.
            if (activationEntity != null)
            {
                return new ActivationKey(activationEntity.Type, activationEntity.ActivationData);
            }
            else
            {
                throw new NoActivationKeyFoundException();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // This flag makes repeated Dispose calls do nothing.
            if (!disposed)
            {
                if (disposing && entities != null)
                {
                    entities.Dispose();
                }

                entities = null;

                disposed = true;
            }
        }
    }
}
