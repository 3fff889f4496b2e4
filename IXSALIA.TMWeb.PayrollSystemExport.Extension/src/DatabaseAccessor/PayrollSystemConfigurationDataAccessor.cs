/*
 * Reads and writes the single payroll system choice stored in the PayrollSystemConfigurations set,
 * and reports whether a system-specific configuration exists. The getter and the setter both go
 * through GetConfigurationEntityAsync, which takes the first configuration row with its
 * PayrollSystem navigation loaded. The setter then resolves the enum to its
 * PayrollSystemTypeEntity lookup row and saves through the shared Entities context.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces;
using System;
using System.Data.Entity;
using System.Linq;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Configuration;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor
{
    public class PayrollSystemConfigurationDataAccessor : BaseDataAccessor, IPayrollSystemConfigurationDataAccessor
    {
        public PayrollSystemConfigurationDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        public async Task<PayrollSystemType?> GetConfiguredPayrollSystemAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The entity is only read here, so it is loaded without change tracking. The ?. yields
            // null when no payroll system is assigned.
            var configurationEntity = await GetConfigurationEntityAsync(true, cancellationToken);

            var configuredPayrollSystem = configurationEntity.PayrollSystem?.PayrollSystemType;
            return configuredPayrollSystem;
        }

        public async Task SetConfiguredPayrollSystemAsync(PayrollSystemType? payrollSystem, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The entity is loaded with tracking (asNoTracking defaults to false) so that
            // SaveChangesAsync sees the PayrollSystem assignment below. A no-tracking entity would
            // leave that change unsaved.
            var configurationEntity = await GetConfigurationEntityAsync(cancellationToken: cancellationToken);

            // A null argument clears the reference. Otherwise the matching lookup row is attached;
            // for example, DatevLodas resolves to the row whose stored PayrollSystemType casts to
            // DatevLodas.
            var payrollSystemTypeEntity = payrollSystem != null ? GetPayrollSystemTypeEntity(payrollSystem.Value) : null;
            configurationEntity.PayrollSystem = payrollSystemTypeEntity;

            await Entities.SaveChangesAsync(cancellationToken);
        }

        public async Task<bool?> IsConfigurationExistingForPayrollSystemAsync(PayrollSystemType payrollSystemType, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns true when at least one row exists in the system-specific configuration set.
            // Lexware needs no configuration and always yields true, and any other value throws
            // NotSupportedException.
            switch (payrollSystemType)
            {
                case PayrollSystemType.DatevLohnUndGehalt:
                    var isDalugConfigurationExisting = await Entities.DalugConfigurations.AnyAsync(cancellationToken);
                    return isDalugConfigurationExisting;

                case PayrollSystemType.DatevLodas:
                    var isLodasConfigurationExisting = await Entities.LodasConfigurations.AnyAsync(cancellationToken);
                    return isLodasConfigurationExisting;

                case PayrollSystemType.Lexware:
                    // no configuration needed at the moment
                    return true;

                default:
                    throw new NotSupportedException($"not implemented for {payrollSystemType}");
            }
        }

        private async Task<PayrollSystemConfigurationEntity> GetConfigurationEntityAsync(bool asNoTracking = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            var configurationEntitySet = Entities.PayrollSystemConfigurations;
            var configurationEntityQuery = asNoTracking ? configurationEntitySet.AsNoTracking() : configurationEntitySet;
            // Include loads PayrollSystem in the same query, so callers can read it without a
            // further load. FirstOrDefaultAsync returns null when the set is empty.
            var configurationEntity = await configurationEntityQuery
                                                .Include(entity => entity.PayrollSystem)
                                                .FirstOrDefaultAsync(cancellationToken);

            return configurationEntity;
        }

        private PayrollSystemTypeEntity GetPayrollSystemTypeEntity(PayrollSystemType payrollSystemType)
        {
            // Values that EnumUtils.IsDefined does not accept are rejected, with the raw integer
            // in the message, before any query runs. First then throws InvalidOperationException
            // if no lookup row matches.
            if (!EnumUtils.IsDefined(payrollSystemType))
            {
                throw new InvalidOperationException($"unknown {nameof(PayrollSystemType)}: {(int)payrollSystemType}");
            }

            var payrollSystemTypeEntity =
                Entities.PayrollSystemTypeEntities.First(x => (PayrollSystemType)x.PayrollSystemType == payrollSystemType);

            return payrollSystemTypeEntity;
        }
    }
}
