/*
 * Creates and updates an IIS setup through one ServerManager. It builds a site named with the
 * first free one of Calvemex, Calvemex_1, Calvemex_2 and so on, a shared application pool, and a
 * backend and a frontend application under fixed paths, both assigned to that pool. Changes
 * collect in the ServerManager and reach IIS only when CommitChanges runs, so each public method
 * that changes IIS commits before it returns. The frontend step also adds MIME maps and hands the
 * web.config in the frontend folder to FrontendConfigurator. Static helpers import a certificate
 * file into the Webhosting machine store and list private-key certificates with their names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using Microsoft.Web.Administration;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    public class CalveMexIisConfigurator : IDisposable
    {
        /// <summary>
        /// One logger shared by all instances and by the static helpers; only warnings are written
        /// through it.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<CalveMexIisConfigurator>();
        /// <summary>
        /// Machine certificate store that LoadCertificateFileIntoStore writes to and that
        /// GetAllCertsFromIisStores reads after My.
        /// </summary>
        private const string webhostingStoreName = "Webhosting";
        /// <summary>
        /// Object identifier of the Subject Alternative Name extension; only extensions with this
        /// identifier supply extra subject names.
        /// </summary>
        private const string subjectAlternateNameOID = "2.5.29.17";
        /// <summary>
        /// Holds every pending change until CommitChanges runs; it is created once per instance and
        /// released by Dispose.
        /// </summary>
        private readonly ServerManager serverManager;
        private readonly string iisWwwRootPath;
        private bool disposedValue;

        public CalveMexIisConfigurator()
        {
            serverManager = new ServerManager();
            // Path.GetPathRoot of the system directory gives the drive root. For example,
            // C:\Windows\system32 gives C:\, so the root path becomes C:\inetpub\wwwroot\, which
            // new sites get as their physical path.
            var systemDrive = Path.GetPathRoot(Environment.SystemDirectory);
            iisWwwRootPath = Path.Combine(systemDrive, @"inetpub\wwwroot\");
        }

        /// <summary>
        /// Creates a new site named Calvemex, or Calvemex_1, Calvemex_2 and so on if taken,
        /// then adds backend and frontend to it. Https requires a certificate found by hash in the
        /// given store.
        /// </summary>
        public CalveMexIisConfigurator AddCalveMexWithDefaultSite(
            string physicalPathBackend,
            string physicalPathFrontend,
            Protocol protocol,
            int port,
            IEnumerable<byte> certificateHash,
            string certificateStore
        )
        {
            X509Certificate? cert = null;
            // Only https needs a certificate; for http, cert stays null, which AddSite requires.
            if (protocol == Protocol.Https)
            {
                if (certificateHash != null && certificateStore != null)
                {
                    cert = GetCertByHash(certificateHash, certificateStore);
                }
                
                // This is reached when the hash or store is null, or when no certificate in the
                // store has that hash. The message shows the hash as dash-separated hex, so bytes
                // 0x0A and 0xFF give 0A-FF.
                if (cert == null)
                {
                    throw new ArgumentException(
                        $"No certificate found with certificate hash of \"{BitConverter.ToString(certificateHash?.ToArray())}\"."
                    );
                }
            }

            // The site must exist before applications are added to it. AddBackend is told not to
            // commit because AddFrontend commits right after, which also persists the backend.
            var defaultSite = AddDefaultCalvemexSite(protocol, port, cert, certificateStore);
            AddBackend(defaultSite, physicalPathBackend, false);
            AddFrontend(defaultSite, physicalPathFrontend);
            CommitChanges();
            return this;
        }

        /// <summary>
        /// Searches the LocalMachine store linearly and returns the first certificate whose SHA-1
        /// hash bytes from GetCertHash equal certificateHash in the same order, or null.
        /// OpenExistingOnly makes Open throw instead of creating a store that does not exist.
        /// </summary>
        private static X509Certificate? GetCertByHash(
            IEnumerable<byte> certificateHash,
            string certificateStore
        )
        {
            using (
                var store = new X509Store(
                    certificateStore,
                    StoreLocation.LocalMachine
                )
            )
            {
                store.Open(OpenFlags.OpenExistingOnly);
                var certCollection = store.Certificates;
                var enumerator = certCollection.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    if (current.GetCertHash().SequenceEqual(certificateHash))
                    {
                        return current;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates the pool only if no pool has that name, then sets the .NET 4 runtime, the
        /// integrated pipeline and no overlapping recycling either way. Repeated calls therefore
        /// bring an existing pool back to these settings.
        /// </summary>
        public CalveMexIisConfigurator AddCalvemexWebApplicationPool()
        {
            var calveMexAppPool = serverManager.ApplicationPools
                .SingleOrDefault(x => x.Name == ConfigurationValues.AppPoolName);
            if (calveMexAppPool == null)
            {
                calveMexAppPool = serverManager.ApplicationPools.Add(ConfigurationValues.AppPoolName);
            }

            calveMexAppPool.ManagedRuntimeVersion = "v4.0";
            calveMexAppPool.ManagedPipelineMode = ManagedPipelineMode.Integrated;
            // With overlapping rotation disallowed, IIS stops the old worker process before it
            // starts the new one on a recycle.
            calveMexAppPool.Recycling.DisallowOverlappingRotation = true;
            CommitChanges();
            return this;
        }

        /// <summary>
        /// Throws InvalidOperationException through GetSiteByName when no site has that name.
        /// </summary>
        public CalveMexIisConfigurator AddFrontend(string siteName, string physicalPath)
        {
            var site = GetSiteByName(siteName);
            AddFrontend(site, physicalPath);
            return this;
        }

        private void AddFrontend(Site site, string physicalPath)
        {
            // Any application already at the frontend path is removed first, so its earlier
            // settings are lost and only the pool set here is restored.
            var app = AddOrReplaceApplication(site, ConfigurationValues.FrontendPath, physicalPath);
            app.ApplicationPoolName = ConfigurationValues.AppPoolName;
            ConfigureSite(site);
            // Commits before the application's web configuration is read for MIME maps, so the new
            // application is stored in IIS first.
            CommitChanges();
            AddFrontendMimeTypes(app);
            // AddFrontendMimeTypes has already committed, so the web.config that
            // FrontendConfigurator loads from the physical path already holds the MIME maps before
            // the Cache-Control header is added. Nothing happens if no web.config exists there.
            var fc = new FrontendConfigurator(physicalPath);
            fc.AddNoCacheForIndexFile();
            CommitChanges();
        }

        /// <summary>
        /// IsSiteAvailable is true when a site with that name exists; the indexer then fetches that
        /// site by the same name.
        /// </summary>
        private Site GetSiteByName(string siteName)
        {
            if (IsSiteAvailable(siteName))
            {
                var site = serverManager.Sites[siteName];
                if (site != null)
                {
                    return site;
                }
            }

            throw new InvalidOperationException(
                $"Site \"{siteName}\" not available. Can not add application."
            );
        }

        private Site AddDefaultCalvemexSite(
            Protocol protocol,
            int port,
            X509Certificate? cert,
            string certificateStore,
            long retry
        )
        {
            // With retry 0 the name is Calvemex, with 2 it is Calvemex_2. The search recurses
            // until a free name is found.
            var siteName = $"{ConfigurationValues.SiteName}{(retry == 0 ? string.Empty : $"_{retry}")}";
            // IsSiteAvailable is true when the name is taken, so a site is created only under an
            // unused name. For example, with Calvemex and Calvemex_1 present, retry goes 0, 1, 2
            // and the new site is Calvemex_2.
            if (!IsSiteAvailable(siteName))
            {
                var site = AddSite(siteName, protocol, port, iisWwwRootPath, cert, certificateStore);
                // New applications in the site default to the Calvemex pool.
                site.ApplicationDefaults.ApplicationPoolName = ConfigurationValues.AppPoolName;
                return site;
            }

            retry++;
            return AddDefaultCalvemexSite(protocol, port, cert, certificateStore, retry);
        }

        private Site AddDefaultCalvemexSite(
            Protocol protocol,
            int port,
            X509Certificate? cert,
            string certificateStore
        )
        {
            return AddDefaultCalvemexSite(protocol, port, cert, certificateStore, 0);
        }

        /// <summary>
        /// Exact, case-sensitive name match over all sites; true means the name is already in use.
        /// </summary>
        private bool IsSiteAvailable(string siteName)
        {
            return serverManager.Sites.Any(site => site.Name.Equals(siteName));
        }

        /// <summary>
        /// Exact, case-sensitive match on the application path, so /Calvemex does not match
        /// /calvemex.
        /// </summary>
        private static bool IsApplicationAvailable(Site site, string path)
        {
            return site.Applications.Any(app => app.Path.Equals(path));
        }

        /// <summary>
        /// Remove then Add means the result is always a fresh application with only its path and
        /// physical path set; callers assign the pool afterwards.
        /// </summary>
        private static Application AddOrReplaceApplication(
            Site site,
            string path,
            string physicalPath
        )
        {
            if (IsApplicationAvailable(site, path))
            {
                var application = site.Applications[path];
                site.Applications.Remove(application);
            }

            return site.Applications.Add(path, physicalPath);
        }

        /// <summary>
        /// Maps .json, .woff and .woff2 in the application's staticContent section so IIS serves
        /// those files, then commits.
        /// </summary>
        private void AddFrontendMimeTypes(Application application)
        {
            var staticContentCollection =
                application
                    .GetWebConfiguration()
                    .GetSection("system.webServer/staticContent")
                    .GetCollection();
            var mimeTypes = new[]
            {
                (".json", "application/json"),
                (".woff", "application/font-woff"),
                (".woff2", "application/font-woff2")
            };
            AddMimeType(staticContentCollection, mimeTypes);
            CommitChanges();
        }

        /// <summary>
        /// For each pair, an entry whose fileExtension string equals the extension exactly gets its
        /// mimeType overwritten; otherwise a new mimeMap element is appended. Running it twice adds
        /// no second entry for an extension.
        /// </summary>
        private static void AddMimeType(
            ConfigurationElementCollection staticContentCollection,
            (string fileExtension, string mimeType)[] mimeTypes
        )
        {
            foreach (var mimeType in mimeTypes)
            {
                var doesAlreadyExist = staticContentCollection.Any(x =>
                    x["fileExtension"].ToString() == mimeType.fileExtension
                );

                if (doesAlreadyExist)
                {
                    staticContentCollection
                            .First(x => x["fileExtension"].ToString() == mimeType.fileExtension)
                        ["mimeType"] = mimeType.mimeType;
                    doesAlreadyExist = true;
                }

                if (!doesAlreadyExist)
                {
                    var addElement = staticContentCollection.CreateElement("mimeMap");
                    addElement["fileExtension"] = mimeType.fileExtension;
                    addElement["mimeType"] = mimeType.mimeType;
                    staticContentCollection.Add(addElement);
                }
            }
        }

        /// <summary>
        /// Unlike the default-site path, this overload commits right away.
        /// </summary>
        public CalveMexIisConfigurator AddBackend(string siteName, string physicalPath)
        {
            var site = GetSiteByName(siteName);
            AddBackend(site, physicalPath);
            return this;
        }

        /// <summary>
        /// Passing false lets a caller batch this step with later changes; they stay pending in
        /// serverManager until some CommitChanges runs.
        /// </summary>
        private void AddBackend(Site site, string physicalPath, bool shouldBeCommitted)
        {
            var app = AddOrReplaceApplication(site, ConfigurationValues.BackendPath, physicalPath);
            app.ApplicationPoolName = ConfigurationValues.AppPoolName;
            ConfigureSite(site);
            if (shouldBeCommitted)
            {
                CommitChanges();
            }
        }

        /// <summary>
        /// Opens the Webhosting store in LocalMachine, creating it if missing, and adds the
        /// certificate read from a password-protected file. MachineKeySet keeps the private key in
        /// the machine key store, PersistKeySet keeps it after the object is gone, and Exportable
        /// allows later export.
        /// </summary>
        public static void LoadCertificateFileIntoStore(string filename, string password)
        {
            using (
                var x509Store = new X509Store(
                    webhostingStoreName,
                    StoreLocation.LocalMachine
                )
            )
            {
                x509Store.Open(OpenFlags.MaxAllowed);
                x509Store.Add(
                    new X509Certificate2(
                        filename,
                        password,
                        X509KeyStorageFlags.MachineKeySet
                            | X509KeyStorageFlags.Exportable
                            | X509KeyStorageFlags.PersistKeySet
                    )
                );
                x509Store.Close();
            }
        }

        /// <summary>
        /// Reads the LocalMachine My store first, then Webhosting. Each store is opened with
        /// OpenExistingOnly, so a missing store makes the whole call throw. A certificate present
        /// in both stores is listed twice, once per store name.
        /// </summary>
        public static IEnumerable<Certificate> GetAllCertsFromIisStores()
        {
            var certs = new List<Certificate>();
            certs.AddRange(GetCertificatesFromStore(StoreName.My.ToString()));
            certs.AddRange(GetCertificatesFromStore(webhostingStoreName));

            return certs;
        }

        /// <summary>
        /// The hash and store name recorded here are what AddCalveMexWithDefaultSite takes to find
        /// the certificate again. Issuer comes from GetNameInfo with true, which reads the issuer's
        /// name, and ExpiryDate is the formatted string from GetExpirationDateString, not a date
        /// value.
        /// </summary>
        private static IEnumerable<Certificate> GetCertificatesFromStore(string storeName)
        {
            var certs = new List<Certificate>();

            using (var store = new X509Store(storeName, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.OpenExistingOnly);
                var x509Certificates = GetRelevantCertsFromCertCollection(store.Certificates);
                foreach (var cert in x509Certificates)
                {
                    var subjects = GetAllSubjectsFromCert(cert);
                    var issuer = cert.GetNameInfo(X509NameType.SimpleName, true);

                    certs.Add(
                        new Certificate
                        {
                            CertificateHash = cert.GetCertHash(),
                            CertificateStore = storeName,
                            ExpiryDate = cert.GetExpirationDateString(),
                            Issuer = issuer,
                            Name = cert.FriendlyName,
                            Subjects = subjects
                        }
                    );
                }
            }

            return certs;
        }

        /// <summary>
        /// Keeps only certificates that have a private key, in store order, since a certificate
        /// without one cannot serve https.
        /// </summary>
        private static IEnumerable<X509Certificate2> GetRelevantCertsFromCertCollection(
            X509Certificate2Collection certCollection
        )
        {
            CheckUtils.EnsureNotNull(certCollection);
            IList<X509Certificate2> relevantCerts = new List<X509Certificate2>();
            var enumerator = certCollection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var current = enumerator.Current;
                if (current.HasPrivateKey)
                {
                    relevantCerts.Add(current);
                }
            }

            return relevantCerts;
        }

        private static IEnumerable<string> GetAllSubjectsFromCert(X509Certificate2 cert)
        {
            CheckUtils.EnsureNotNull(cert);
            var subject = cert.GetNameInfo(X509NameType.SimpleName, false);
            var allSubjects = cert.Extensions
                                  .Cast<X509Extension>()
                                  .Where(
                                      extension =>
                                          extension.Oid.Value == subjectAlternateNameOID
                                  )
                                  .Select(
                                      extension =>
                                          new AsnEncodedData(extension.Oid, extension.RawData)
                                  )
                                  .Select(extension => extension.Format(true))
                                  .Distinct()
                                  .SelectMany(
                                      subjectAlternateNameOidString =>
                                          subjectAlternateNameOidString.Split(
                                              new[] { '\r', '\n' },
                                              StringSplitOptions.RemoveEmptyEntries
                                          )
                                  )
                                  .Select(
                                      alternativeExtensionString =>
                                          GetAlternativeDnsNameFromCertificateExtensionString(
                                              alternativeExtensionString
                                          )
                                  )
                                  .Where(dnsName => dnsName is not null)
                                  .ToList()
                                  .Concat(subject.ToEnumerable())
                                  .Select(x => x.ToLower())
                                  .Distinct()
                                  .ToList();

            return allSubjects;
        }

        /// <summary>
        /// Splits on '=' and returns the second part only when there are exactly two parts, so DNS
        /// Name=a.example gives a.example. Any kind of name line passes, not only DNS names. A line
        /// with no '=' or with more than one is logged and yields null, which
        /// GetAllSubjectsFromCert drops.
        /// </summary>
        private static string? GetAlternativeDnsNameFromCertificateExtensionString(
            string? certificateExtensionString
        )
        {
            if (certificateExtensionString == null)
            {
                return null;
            }
            var arrayFromCertificateExtensionString = certificateExtensionString.Split('=');
            if (arrayFromCertificateExtensionString.Length == 2)
            {
                return arrayFromCertificateExtensionString[1];
            }

            logger.Warn(
                "cannot get alternative dns name from certificate extension string: "
                    + certificateExtensionString
            );
            return null;
        }

        /// <summary>
        /// ServerAutoStart makes IIS start the site when the IIS service starts.
        /// </summary>
        private static void ConfigureSite(Site site)
        {
            site.ServerAutoStart = true;
        }

        private void AddBackend(Site site, string physicalPath)
        {
            AddBackend(site, physicalPath, true);
        }

        /// <summary>
        /// Both branches bind all addresses on the given port with no host name; https also binds
        /// the certificate hash and store name. Http with a certificate and https without one both
        /// throw, with different exception types. EnabledProtocols on the application defaults
        /// becomes http or https.
        /// </summary>
        private Site AddSite(
            string name,
            Protocol protocol,
            int port,
            string physicalPath,
            X509Certificate? cert,
            string? certificateStore
        )
        {
            Site site;
            switch (protocol)
            {
                case Protocol.Http:
                    if (cert != null)
                    {
                        throw new ArgumentException("Http does not support certificates.");
                    }

                    site = serverManager.Sites.Add(name, physicalPath, port);
                    site.ApplicationDefaults.EnabledProtocols = ProtocolConverter.ConvertToProtocolString(protocol);
                    break;

                case Protocol.Https:
                    if (cert == null)
                    {
                        throw new InvalidOperationException(
                            "The certificate cannot be null for adding a https site."
                        );
                    }

                    site = serverManager.Sites.Add(
                        name,
                        $"*:{port}:",
                        physicalPath,
                        cert.GetCertHash(),
                        certificateStore
                    );
                    site.ApplicationDefaults.EnabledProtocols = ProtocolConverter.ConvertToProtocolString(protocol);
                    break;

                default:
                    throw new NotImplementedException(
                        $"Protocol \"{protocol}\" not yet implemented."
                    );
            }

            return site;
        }

        /// <summary>
        /// Builds one IisSite per site. If reading the bindings, state or application paths throws,
        /// the site is still listed, logged and marked invalid. Fields read before the failure keep
        /// their values and the rest stay at defaults; for example, if State throws, the bindings
        /// are kept, IsOnline is false and the paths are empty.
        /// </summary>
        public IEnumerable<IisSite> GetIisSites()
        {
            var sites = serverManager.Sites;
            var tmsites = new List<IisSite>();

            foreach (var site in sites)
            {
                var siteBindings = Enumerable.Empty<IisSiteBinding>();
                var currentIsSiteOnline = false;
                var applicationPaths = Enumerable.Empty<string>();
                var siteName = site.Name;
                var siteValidation = true;

                try
                {
                    // ToList forces the reads to happen inside the try, so a failure is caught
                    // here rather than later when the caller enumerates.
                    siteBindings = site.Bindings.Select(binding => new IisSiteBinding(binding.Protocol, binding.BindingInformation)).ToList();
                    currentIsSiteOnline = site.State == ObjectState.Started;
                    applicationPaths  = site.Applications.Select(app => app.Path).ToList();
                }                
                catch (Exception ex)
                {
                    logger.Warn($"The site with name \"{siteName}\" is not valid.", ex);
                    siteValidation = false;
                }

                tmsites.Add(new IisSite(siteName, siteBindings, currentIsSiteOnline, applicationPaths, siteValidation));
            }

            return tmsites;
        }

        /// <summary>
        /// Writes every pending change held by serverManager to the IIS configuration in one step.
        /// </summary>
        private void CommitChanges()
        {
            serverManager.CommitChanges();
        }

        /// <summary>
        /// Recycle acts on the running pool through IIS; the commit afterwards writes any other
        /// pending changes.
        /// </summary>
        public void RestartAppPool()
        {
            // Throws if the pool does not exist, so AddCalvemexWebApplicationPool must have run
            // first.
            serverManager.ApplicationPools.First(appPool => appPool.Name == ConfigurationValues.AppPoolName).Recycle();
            CommitChanges();
        }

        /// <summary>
        /// disposedValue keeps serverManager from being disposed twice; with disposing false
        /// nothing is released, as the class holds no unmanaged state of its own.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    serverManager.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie Bereinigungscode in der Methode "Dispose(bool disposing)" ein.
            Dispose(disposing: true);
        }
    }
}
