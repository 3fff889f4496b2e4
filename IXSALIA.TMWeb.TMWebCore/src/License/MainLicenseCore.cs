using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.License
{
    /// <inheritdoc cref="IMainLicenseCore" />
    public class MainLicenseCore : IMainLicenseCore
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<MainLicenseCore>();
        /// <summary>
        /// Single-slot semaphore used as an async lock around license loading and checking. It is
        /// static, so it serializes these calls across all instances.
        /// </summary>
        private static readonly SemaphoreSlim mainLicenseCheckLocker = new SemaphoreSlim(1);
        private static readonly TimeSpan mainLicenseCheckInterval = TimeSpan.FromMinutes( 5 );

        private readonly LicenseCryptoCore cryptoCore;
        private readonly IRestrictionCore restrictionCore;
        private readonly Lazy<IBuildDateAssemblyCore> lazyBuildDateAssemblyCore;
        private IBuildDateAssemblyCore BuildDateAssemblyCore => lazyBuildDateAssemblyCore.Value;

        private MainLicenseDto loadedMainLicense;
        private bool isLoadedMainLicenseValid;
        private DateTimeOffset lastMainLicenseCheck = DateTimeOffset.MinValue;

        public MainLicenseCore(
            LicenseCryptoCore cryptoCore,
            IRestrictionCore restrictionCore,
            Lazy<IBuildDateAssemblyCore> lazyBuildDateAssemblyCore )
        {
            this.cryptoCore = cryptoCore;
            this.restrictionCore = restrictionCore;
            this.lazyBuildDateAssemblyCore = lazyBuildDateAssemblyCore;
        }

        public async Task InitializeMainLicenseAsync( CancellationToken cancellationToken = default )
        {
            // Reloading can change loadedMainLicense and the expiry restriction, so it must not
            // overlap with a running validity check.
            await mainLicenseCheckLocker.WaitAsync( cancellationToken );
            try
            {
                await InitializeMainLicenseWithoutLockAsync( cancellationToken );
            }
            finally
            {
                mainLicenseCheckLocker.Release();
            }
        }

        private async Task InitializeMainLicenseWithoutLockAsync( CancellationToken cancellationToken )
        {
            CodedLicenseInformationDto codedMainLicense;
            using(IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                codedMainLicense = await resolver.Resolve<ILicenseDataAccessor>().GetMainLicenseAsync( cancellationToken );
            }

            // No stored licence is not an error: the method leaves the state unchanged and
            // IsLoadedMainLicenseValidAsync keeps reporting false.
            if(codedMainLicense != null)
            {
                // if an exception is thrown here, this means that the license is invalid. This means the method cannot be processed, as no license is available
                // that is why we log any exception and just end the method, we don't fail here!
                try // also initializes the expiration date restrictionHolder
                {
                    MainLicenseDto mainLicense = cryptoCore.CheckLicenseValidityAndGetMainLicense( codedMainLicense );
                    if(mainLicense != null)
                    {
                        SetMainLicenseAndInitMessageQueue( mainLicense );
                    }
                }
                catch(Exception e)
                {
                    logger.Error( "could not initialize main license", e );
                }
            }
        }

        /// <summary>
        /// Checks if the currently loade main license is valid. A license may have been entered while the system is running. It this case,
        /// the new license must be read by calling <see cref="InitializeMainLicenseAsync( CancellationToken )" />.<br></br>
        /// Initialize the main license and the sub licenses, if no valid main license was loaded before (not valid = either no license was loaded at all, or
        /// license has since been changed in the database).
        /// </summary>
        public async Task<bool> IsLoadedMainLicenseValidAsync( CancellationToken cancellationToken = default )
        {
            await mainLicenseCheckLocker.WaitAsync( cancellationToken );
            try
            {
                if(loadedMainLicense == null)
                {
                    // no license has ever been loaded
                    return false;
                }
                // The persisted licence is re-read at most once per five-minute interval; between
                // checks the cached result is returned. Because lastMainLicenseCheck starts at
                // MinValue, the first call after a licence is loaded always re-reads it.
                if(lastMainLicenseCheck + mainLicenseCheckInterval < DateTimeOffset.Now)
                {
                    MainLicenseDto currentlyPersistedMainLicense = await GetCurrentlyPersistedMainLicenseAsync( cancellationToken );

                    // If the persisted licence is missing or invalid, AreMainLicensesEqual throws
                    // from its null check, and the exception leaves this method.
                    // lastMainLicenseCheck is then not updated, so the next call checks the
                    // database again.
                    isLoadedMainLicenseValid = AreMainLicensesEqual( loadedMainLicense, currentlyPersistedMainLicense );
                    if(!isLoadedMainLicenseValid)
                    {
                        // Reloads the licence and reconfigures the distribution module licences.
                        // This runs under the lock, so it calls the lock-free variant; calling
                        // InitializeMainLicenseAsync here would deadlock on the non-reentrant
                        // semaphore.
                        await InitializeMainLicenseWithoutLockAsync( cancellationToken );

                        using(IDependencyResolver resolver = DependencyResolving.GetResolver())
                        {
                            await resolver.Resolve<ILicenseCore>().ConfigureAllValidDistributionModuleLicensesAsync( cancellationToken );
                        }
                    }
                    // Set only after the comparison and any reload have succeeded, so a failed
                    // check is retried on the next call.
                    lastMainLicenseCheck = DateTimeOffset.Now;
                }

                // After a successful reload this stays false until the next interval has passed,
                // even though the new licence is already loaded. Callers see it as valid only
                // after the following check compares it as equal.
                return isLoadedMainLicenseValid;
            }
            finally
            {
                mainLicenseCheckLocker.Release();
            }
        }

        /// <summary>
        /// Checks if the license is valid and writes the license into the database if valid. Returns true if the license was valid and written to the database, false otherwise.
        /// </summary>
        public async Task<bool> InsertMainLicenseAsync( string licenseString, CancellationToken cancellationToken = default )
        {
            // Runs without the semaphore, so it can replace loadedMainLicense and the expiry limit
            // while a validity check is running.
            try
            {
                // The licence is validated before it is stored. An invalid string is never written
                // to the database.
                var codedLicenseInformationDto = new CodedLicenseInformationDto( licenseString );
                var mainLicense = cryptoCore.CheckLicenseValidityAndGetMainLicense( codedLicenseInformationDto );

                if(mainLicense != null)
                {
                    CodedLicenseInformationDto inserteCodedLicense;
                    using(IDependencyResolver resolver = DependencyResolving.GetResolver())
                    {
                        inserteCodedLicense = await resolver.Resolve<ILicenseDataAccessor>().InsertOrUpdateMainLicenseAsync( codedLicenseInformationDto, cancellationToken );
                    }

                    // The in-memory licence is replaced only when the data accessor returns the
                    // stored record. A null result leaves the previous licence active and returns
                    // false.
                    if(inserteCodedLicense != null)
                    {
                        SetMainLicenseAndInitMessageQueue( mainLicense );

                        return true;
                    }
                }
            }
            catch(Exception e)
            {
                logger.Error( "could not insert main license", e );
            }
            return false;
        }

        /// <summary>
        /// Reads the last loaded licence, even one that a later check found to differ from the
        /// database. It throws only when no licence was ever loaded.
        /// </summary>
        public string GetActivatedSerialNumber()
        {
            if(loadedMainLicense != null)
            {
                return loadedMainLicense.SerialNumber;
            }
            throw new NoValidMainLicenseException();
        }

        public string GetActivatedCustomerName()
        {
            if(loadedMainLicense != null)
            {
                return loadedMainLicense.CustomerName;
            }
            throw new NoValidMainLicenseException();
        }

        private async Task<MainLicenseDto> GetCurrentlyPersistedMainLicenseAsync( CancellationToken cancellationToken = default )
        {
            CodedLicenseInformationDto currentCodedLicense;
            using(IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                currentCodedLicense = await resolver.Resolve<ILicenseDataAccessor>().GetMainLicenseAsync( cancellationToken );
            }
            // Can return null or throw when the stored licence is missing or invalid; both cases
            // reach AreMainLicensesEqual.
            return cryptoCore.CheckLicenseValidityAndGetMainLicense( currentCodedLicense );
        }

        /// <summary>
        /// assumes loaded main license and currently persisted main license are the same object if no changes where made to the main license between the calls
        /// </summary>
        private bool AreMainLicensesEqual( MainLicenseDto first, MainLicenseDto second )
        {
            CheckUtils.EnsureNotNull( new object[] {first, second} );
            // Compares the loadedMainLicense field rather than the first parameter. Both are the
            // same reference in the only caller shown.
            return loadedMainLicense.CustomerName == second.CustomerName &&
                loadedMainLicense.InitialExpirationDate == second.InitialExpirationDate &&
                loadedMainLicense.SerialNumber == second.SerialNumber &&
                loadedMainLicense.ValidUntil == second.ValidUntil;
        }

        private void SetMainLicenseAndInitMessageQueue( MainLicenseDto mainLicenseDto )
        {
            this.loadedMainLicense = mainLicenseDto;
            logger.Info(
                "loaded main license: " +
                    $"customer name = {mainLicenseDto.CustomerName}, " +
                    $"serial number = {mainLicenseDto.SerialNumber}, " +
                    $"initial expiration date = {mainLicenseDto.InitialExpirationDate}" );
            // Updates the expiry restriction each time a licence is set, whether during
            // initialisation, after a change is detected, or on insertion.
            InitExpirationDateRestrictionHolder( mainLicenseDto.InitialExpirationDate );
        }

        private void InitExpirationDateRestrictionHolder( Date initialExpirationDate )
        {
            // The lazy dependency is resolved here on first use, not in the constructor.
            IEnumerable<AssemblyBuildDate> buildDates = BuildDateAssemblyCore.GetBuildDatesOfLoadedAssemblies();

            // log all read build dates grouped by build date. This way one can identify, 
            // which buildDate was read from which assemblies, if the error appears again
            LogBuildDatesOfLoadedAssemblies( buildDates );

            // Build timestamps are registered before the limit is set. Both calls act on the same
            // restriction holder, whose ordering needs are not shown.
            restrictionCore.ExpirationDateRestrictionHolder.ConsiderUsageTimestampsOfLoadedAssemblies( buildDates );
            restrictionCore.ExpirationDateRestrictionHolder.SetLimit( initialExpirationDate );
        }

        private static void LogBuildDatesOfLoadedAssemblies( IEnumerable<AssemblyBuildDate> buildDates )
        {
            CheckUtils.EnsureNotNull( buildDates );
            // Groups assemblies by build date so that each distinct date is logged once. Example:
            // three assemblies sharing one date give a single line listing "(A), (B), (C)".
            foreach(var buildDateGroup in buildDates.GroupBy( buildDate => buildDate.BuildDate ))
            {
                Date buildDate = buildDateGroup.Key;
                var namesInBrackets = buildDateGroup.Select( assemblyBuildDate => $"({assemblyBuildDate.AssemblyName})" );
                string names = string.Join( ", ", namesInBrackets );
                logger.Info( $"build date {buildDate} was read from: {names}" );
            }
        }
    }
}
