/*
 * Reads coded distribution-module licenses from storage, verifies and decodes them through
 * LicenseCryptoCore against the activated serial number, and activates extension assemblies by
 * calling their static StartupExtension.ConfigureAsync through reflection. Each listing first
 * requires the loaded main license to be valid and otherwise returns an empty list. Inserting a
 * license validates it strictly, replaces any stored license of the same module type, resets the
 * shared license cache and then configures the module at once. Licenses that fail signature or
 * format checks are skipped in the listings instead of failing the whole call.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.License;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebTransaction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.License
{
    public class LicenseCore : TransactionCore, ILicenseCore
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<LicenseCore>();

        private readonly ILicenseDataAccessor licenseDataAccessor;
        private readonly LicenseCryptoCore cryptoCore;
        private readonly ILoadedDistributionModuleLicenseCache loadedDistributionModuleLicenseCache;
        private readonly IMainLicenseCore mainLicenseCore;

        public LicenseCore(ILicenseDataAccessor licenseDataAccessor, LicenseCryptoCore cryptoCore, ILoadedDistributionModuleLicenseCache loadedDistributionModuleLicenseCache, IMainLicenseCore mainLicenseCore)
        {
            this.licenseDataAccessor = licenseDataAccessor;
            this.cryptoCore = cryptoCore;
            this.loadedDistributionModuleLicenseCache = loadedDistributionModuleLicenseCache;
            this.mainLicenseCore = mainLicenseCore;
        }

        /// <summary>
        /// Keeps only decoded licenses whose IsValid flag is set. The result is rebuilt from
        /// storage on every call; LoadedDistributionModuleLicenseCache fills itself from this
        /// method through ILicenseCore.
        /// </summary>
        public async Task<IList<DistributionModuleLicenseDto>> GetAllValidDistributionModuleLicensesAsync(CancellationToken cancellationToken = default)
        {
            IList<DistributionModuleLicenseDto> validLicenses = new List<DistributionModuleLicenseDto>();

            if (await mainLicenseCore.IsLoadedMainLicenseValidAsync(cancellationToken))
            {
                IList<CodedLicenseInformationDto> allCodedLicenses = await GetAllCodedLicensesAsync(cancellationToken);

                foreach (CodedLicenseInformationDto codedLicense in allCodedLicenses)
                {
                    DistributionModuleLicenseDto distributionLicense;
                    try
                    {
                        // Not strict: a wrong license type or serial number mismatch does not
                        // throw here but is recorded on the returned license.
                        distributionLicense = cryptoCore.CheckLicenseValidityAndGetDistributionLicense(codedLicense, mainLicenseCore.GetActivatedSerialNumber());
                    }
                    catch (LicenseInformationTamperedWithException)
                    {
                        continue;
                    }
                    catch (LicenseInformationMalformedException)
                    {
                        continue;
                    }

                    if (distributionLicense.IsValid)
                    {
                        validLicenses.Add(distributionLicense);
                    }
                }
            }

            return validLicenses;
        }

        /// <summary>
        /// Configures each valid module on its own, so one failing extension does not stop the
        /// others. A license whose type has no extension mapping is treated as unknown and deleted
        /// from storage.
        /// </summary>
        public async Task ConfigureAllValidDistributionModuleLicensesAsync(CancellationToken cancellationToken = default)
        {
            IEnumerable<DistributionModuleLicenseDto> allValidDistributionLicenses = await GetAllValidDistributionModuleLicensesAsync(cancellationToken);

            foreach (var distributionModuleLicense in allValidDistributionLicenses)
            {
                try
                {
                    await ConfigureExtensionAsync(distributionModuleLicense, cancellationToken);
                }
                catch (LicenseIsUnknownException)
                {
                    logger.Error("unknown distribution module license found, try to delete license");

                    // Deletion is best effort; if it fails, the error is logged and the loop moves
                    // on without the success message.
                    try
                    {
                        await licenseDataAccessor.DeleteLicenseAsync(distributionModuleLicense.Id, cancellationToken);
                    }
                    catch (Exception exceptionOnDelete)
                    {
                        logger.Error("could not delete unknown distribution module license", exceptionOnDelete);
                        continue;
                    }

                    logger.Info("deleted unknown distribution module");
                }
                catch (Exception ex)
                {
                    // Any other failure, including one raised inside an extension's
                    // ConfigureAsync, is only logged with the module type name.
                    logger.Error("could not configure distribution module " + EnumUtils.GetNameOfValue<DistributionModuleLicenseType>(distributionModuleLicense.Type), ex);
                }
            }
        }

        /// <summary>
        /// Unlike the valid-only listing, this keeps decoded licenses that carry a LicenseErrorType
        /// or have IsValid unset, so callers can see licenses of the wrong type or bound to another
        /// serial number; only undecodable ones are dropped.
        /// </summary>
        public async Task<IList<DistributionModuleLicenseDto>> GetAllDistributionModuleLicensesAsync(CancellationToken cancellationToken = default)
        {
            IList<DistributionModuleLicenseDto> allLicenses = new List<DistributionModuleLicenseDto>();

            if (await mainLicenseCore.IsLoadedMainLicenseValidAsync(cancellationToken))
            {
                IList<CodedLicenseInformationDto> allCodedLicenses = await GetAllCodedLicensesAsync(cancellationToken);

                foreach (CodedLicenseInformationDto codedLicense in allCodedLicenses)
                {
                    try
                    {
                        DistributionModuleLicenseDto distributionLicense = cryptoCore.CheckLicenseValidityAndGetDistributionLicense(codedLicense,
                            mainLicenseCore.GetActivatedSerialNumber());
                        allLicenses.Add(distributionLicense);
                    }
                    catch (LicenseInformationTamperedWithException) { }
                    catch (LicenseInformationMalformedException) { }
                }
            }
            return allLicenses;
        }

        /// <summary>
        /// Strict path: passing true makes a wrong license type or serial mismatch throw instead of
        /// being recorded, and decoding failures propagate too, so nothing is stored for a rejected
        /// license.
        /// </summary>
        public async Task<DistributionModuleLicenseDto> InsertDistributionModuleLicenseAsync(string licenseInformation, CancellationToken cancellationToken = default)
        {
            var licenseToInsert = new CodedLicenseInformationDto(licenseInformation);

            DistributionModuleLicenseDto license = cryptoCore.CheckLicenseValidityAndGetDistributionLicense(licenseToInsert, mainLicenseCore.GetActivatedSerialNumber(), true);

            // Matching against all stored licenses, not only valid ones, lets a new license take
            // over the record of a same-type license that had an error.
            IEnumerable<DistributionModuleLicenseDto> licenses = await GetAllDistributionModuleLicensesAsync(cancellationToken);

            DistributionModuleLicenseDto existingLicenseOfType = licenses.FirstOrDefault(l => l.Type == license.Type);

            if (existingLicenseOfType != null)
            {
                license.Id = existingLicenseOfType.Id;
            }

            // The coded record takes the decoded license's Id, which is the existing record's Id
            // when one of the same type is stored.
            licenseToInsert.Id = license.Id;

            CodedLicenseInformationDto saveResult = await licenseDataAccessor.InsertOrUpdateLicenseAsync(licenseToInsert, cancellationToken);

            // The Id returned by the accessor is written back, so the caller gets the stored
            // record's Id.
            license.Id = saveResult.Id;

            // Must happen before configuring and returning so later cache reads include the new
            // module; the reset only marks the cache stale and it reloads on next access.
            await loadedDistributionModuleLicenseCache.ResetAsync(cancellationToken);

            // An unknown type throws LicenseIsUnknownException here, after the license has already
            // been saved.
            await ConfigureExtensionAsync(license, cancellationToken);

            return license;
        }

        /// <summary>
        /// Bypasses the cache and re-verifies every stored license on each call.
        /// </summary>
        public async Task<bool> IsDistributionModuleActivatedAsync(DistributionModuleLicenseType moduleType, CancellationToken cancellationToken = default)
        {
            IEnumerable<DistributionModuleLicenseDto> allValidDistributionLicenses = await GetAllValidDistributionModuleLicensesAsync(cancellationToken);

            return allValidDistributionLicenses.Count(p => p.Type == moduleType) > 0;
        }

        private Task<IList<CodedLicenseInformationDto>> GetAllCodedLicensesAsync(CancellationToken cancellationToken = default)
        {
            return licenseDataAccessor.GetAllLicensesAsync(cancellationToken);
        }

        /// <summary>
        /// Looks only among assemblies already loaded into the current AppDomain and loads none
        /// itself; if the assembly or its StartupExtension type is absent, nothing happens. The
        /// type must declare a static ConfigureAsync taking one CancellationToken and returning a
        /// Task, since it is invoked with a null target; if no such method is declared, the call
        /// throws.
        /// </summary>
        private async Task ConfigureExtensionAsync(DistributionModuleLicenseDto license, CancellationToken cancellationToken = default)
        {
            string moduleName = string.Empty;

            switch (license.Type)
            {
                case DistributionModuleLicenseType.TMWebStaffGrouping:
                    moduleName = "TMWebStaffGrouping.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebStaffRestriction:
                    moduleName = "TMWebStaffRestriction.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebEvaluation:
                    moduleName = "TMWebEvaluation.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebBoss:
                    moduleName = "TMWebBoss.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebUserRole:
                    moduleName = "TMWebUserRole.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebStaffRole:
                    moduleName = "TMWebStaffRole.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebPremium:
                    moduleName = "TMWebPremium.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebSoftwareUpdate:
                    moduleName = "TMWebSoftwareUpdate.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebAppRestriction:
                    moduleName = "TMWebAppRestriction.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebPayrollSystemExport:
                    moduleName = "TMWebPayrollSystemExport.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebPlus7Premium:
                    moduleName = "TMWebPlus7Premium.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebWorkflow:
                    moduleName = "TMWebWorkflow.Extension";
                    break;
                case DistributionModuleLicenseType.TMWebShift:
                    moduleName = "TMWebShift.Extension";
                    break;

                // Unmapped types throw, which ConfigureAllValidDistributionModuleLicensesAsync
                // answers by deleting the license.
                default:
                    throw new LicenseIsUnknownException();
            }

            // The trailing comma pins the simple name inside the full name, so
            // "TMWebPremium.Extension" does not also match "TMWebPremium.ExtensionTools,
            // Version=...".
            Assembly startupExtensionAssembly = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies().ToList()).FirstOrDefault(a => a.FullName.StartsWith(moduleName + ","));

            if (startupExtensionAssembly != null)
            {
                // Load StartupExtension type
                TypeInfo type = startupExtensionAssembly.DefinedTypes.FirstOrDefault(t => t.Name.Equals("StartupExtension"));

                if (type != null)
                {
                    await (Task)type.GetDeclaredMethod("ConfigureAsync").Invoke(null, new object[] { cancellationToken });
                }
            }
        }

        /// <summary>
        /// Returns the first valid license of the module type, or null; like the listing it uses,
        /// it re-verifies from storage.
        /// </summary>
        public async Task<DistributionModuleLicenseDto> GetValidLicenseAsync(DistributionModuleLicenseType moduleType, CancellationToken cancellationToken = default)
        {
            return (await GetAllValidDistributionModuleLicensesAsync(cancellationToken)).FirstOrDefault(license => license.Type == moduleType);
        }
    }
}
