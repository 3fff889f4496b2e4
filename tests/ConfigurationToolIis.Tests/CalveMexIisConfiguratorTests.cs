/*
 * Drives CalveMexIisConfigurator against a private applicationHost.config. Each test gets a fresh
 * temp folder holding backend and frontend directories, and the static
 * ServerManager.ApplicationHostConfigurationPath is pointed at a config file inside it. Because
 * that path is static and shared, the assembly-level attribute turns off parallel test runs. Tests
 * build a configurator through CreateConfigurator, call its pool, site, application or restart
 * steps, and dispose it. They then read the result back through a second configurator (GetSite), a
 * new ServerManager, or by parsing the written XML files directly, and Dispose removes the whole
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration;
using Microsoft.Web.Administration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConfigurationToolIis.Tests
{
	public class CalveMexIisConfiguratorTests : IDisposable
	{
		/// <summary>A self-signed certificate for calvemex.test (no private key needed for a binding).</summary>
		private const string certificateBase64 = "MIIBhzCCAS2gAwIBAgIULQoSi9Td9e1w3DbeAx/ixVb2bTQwCgYIKoZIzj0EAwIwGDEWMBQGA1UEAwwNY2FsdmVtZXgudGVzdDAgFw0yNjEyMTMxMTUyMDRaGA8yMTI2MTExOTExNTIwNFowGDEWMBQGA1UEAwwNY2FsdmVtZXgudGVzdDBZMBMGByqGSM49AgEGCCqGSM49AwEHA0IABEs6QmGcjPXnp/tGcUILCXIUpNxiTivxHkEpt3o+Ec4kWXRQ3TqpDLvMMAUnf2/KMmSOpnHH7JzJ3G6W6BLkDuejUzBRMB0GA1UdDgQWBBRFQX183erorJPOrxqJmfdsf35vBzAfBgNVHSMEGDAWgBRFQX183erorJPOrxqJmfdsf35vBzAPBgNVHRMBAf8EBTADAQH/MAoGCCqGSM49BAMCA0gAMEUCIHQdyp5TUegxcg/k8Vz4GAS9N57OUAbxOJA0Qu+8arOOAiEA7w9yVv2hEqZBVaxLxEnB6IfqKPRGWnRtGd3QCdSLNXs=";

		/// <summary>
		/// xUnit builds a new class instance for every test, so this folder, and with it the config
		/// file, is new each time.
		/// </summary>
		private readonly string root = Path.Combine(Path.GetTempPath(), "iis-" + Guid.NewGuid().ToString("N"));
		private readonly string backend;
		private readonly string frontend;

		public CalveMexIisConfiguratorTests()
		{
			backend = Directory.CreateDirectory(Path.Combine(root, "backend")).FullName;
			frontend = Directory.CreateDirectory(Path.Combine(root, "frontend")).FullName;
			// Set before any ServerManager is created, because every later ServerManager in this
			// class, whether in CreateConfigurator or in the assertions, is expected to work on
			// this file.
			ServerManager.ApplicationHostConfigurationPath = Path.Combine(root, "applicationHost.config");
		}

		public void Dispose()
		{
			// The recursive delete also removes the applicationHost.config and web.config files
			// the tests write inside the folder.
			Directory.Delete(root, true);
		}

		/// <summary>
		/// The constructor takes wwwroot from the system drive, which Mono leaves empty (Path.GetPathRoot("") throws), so the
		/// configurator gets the ServerManager and wwwroot its constructor would give it on Windows.
		/// </summary>
		private CalveMexIisConfigurator CreateConfigurator()
		{
			// GetUninitializedObject runs neither the constructor nor the field initializers, so
			// only the two fields set below hold values and every other field keeps its default.
			var configurator = (CalveMexIisConfigurator)FormatterServices.GetUninitializedObject(typeof(CalveMexIisConfigurator));
			SetField(configurator, "serverManager", new ServerManager());
			SetField(configurator, "iisWwwRootPath", Path.Combine(root, "wwwroot"));
			return configurator;
		}

		private static void SetField(object target, string name, object value)
		{
			// Looks the field up by name among private instance fields. If the field is renamed,
			// GetField returns null and SetValue throws NullReferenceException.
			target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}

		private IisSite GetSite(string name)
		{
			// A new configurator, and so a new ServerManager, lists the sites as they stand after
			// the configurator that wrote them was disposed.
			using (var configurator = CreateConfigurator())
			{
				// Single throws when no site, or more than one, has the name, and that fails the
				// test.
				return configurator.GetIisSites().Single(site => site.Name == name);
			}
		}

		private static string DescribeBindings(IisSite site)
		{
			// One binding gives "http *:8080:"; several bindings are joined by semicolons in
			// binding order.
			return string.Join(";", site.Bindings.Select(binding => binding.Protocol + " " + binding.BindingInformation));
		}

		[Fact]
		public void SetsUpPoolSiteBackendAndFrontend()
		{
			using (var configurator = CreateConfigurator())
			{
				// The pool step returns the configurator, so the site is added only after the pool
				// exists.
				configurator.AddCalvemexWebApplicationPool().AddCalveMexWithDefaultSite(backend, frontend, Protocol.Http, 8080, null, null);
			}

			var site = GetSite("Calvemex");
			Assert.True(site.IsValid && site.IsOnline);
			Assert.Equal("http *:8080:", DescribeBindings(site));
			// Order matters here: the root application comes first, then the backend, then the
			// frontend.
			Assert.Equal(new[] { "/", "/CalvemexBackend", "/Calvemex" }, site.ApplicationPaths);
			// The fresh config holds no other pool, so Single both finds this pool and checks that
			// only one was created.
			var pool = new ServerManager().ApplicationPools.Single();
			// Tuple equality compares all four values at once, so a failure shows them side by
			// side.
			Assert.Equal(("CalvemexAppPool", "v4.0", ManagedPipelineMode.Integrated, true),
				(pool.Name, pool.ManagedRuntimeVersion, pool.ManagedPipelineMode, pool.Recycling.DisallowOverlappingRotation));
			var webConfig = XDocument.Load(Path.Combine(frontend, "web.config"));
			// The MIME maps are compared in document order, so a reordered web.config fails as
			// well.
			Assert.Equal(new[] { ".json application/json", ".woff application/font-woff", ".woff2 application/font-woff2" },
				webConfig.Descendants("mimeMap").Select(map => map.Attribute("fileExtension").Value + " " + map.Attribute("mimeType").Value));
			// Exactly one Cache-Control header with the value no-cache must sit under a location
			// element whose path is index.html.
			Assert.Single(webConfig.Descendants("location").Where(location => location.Attribute("path").Value == "index.html")
				.Descendants("add").Where(header => header.Attribute("name").Value == "Cache-Control" && header.Attribute("value").Value == "no-cache"));
		}

		[Fact]
		public void NextSiteTakesTheNextFreeName()
		{
			using (var configurator = CreateConfigurator())
			{
				configurator.AddCalveMexWithDefaultSite(backend, frontend, Protocol.Http, 80, null, null);
				// Same directories on another port. The name Calvemex is already taken, so the
				// second site gets the suffix _1 and the port-81 binding.
				configurator.AddCalveMexWithDefaultSite(backend, frontend, Protocol.Http, 81, null, null);
			}

			Assert.Equal("http *:81:", DescribeBindings(GetSite("Calvemex_1")));
		}

		/// <summary>Running the frontend and backend steps again replaces the applications and updates MIME types and header in place.</summary>
		[Fact]
		public void RepeatedStepsReplaceInsteadOfAdding()
		{
			// The web.config already maps .json to a different MIME type, which checks that the
			// step rewrites that entry rather than adding a second one.
			File.WriteAllText(Path.Combine(frontend, "web.config"),
				"<configuration><system.webServer><staticContent><mimeMap fileExtension=\".json\" mimeType=\"text/json\" /></staticContent></system.webServer></configuration>");
			using (var configurator = CreateConfigurator())
			{
				configurator.AddCalveMexWithDefaultSite(backend, frontend, Protocol.Http, 80, null, null);
				// The backend is pointed at the frontend folder, so the physical-path assertion
				// below shows the existing application was replaced, not kept.
				configurator.AddBackend("Calvemex", frontend).AddFrontend("Calvemex", frontend);
			}

			Assert.Equal(new[] { "/", "/CalvemexBackend", "/Calvemex" }, GetSite("Calvemex").ApplicationPaths);
			// Reads the raw applicationHost.config to find the virtual directory path of the
			// /CalvemexBackend application.
			Assert.Equal(frontend, XDocument.Load(ServerManager.ApplicationHostConfigurationPath).Descendants("application")
				.Single(application => application.Attribute("path").Value == "/CalvemexBackend").Element("virtualDirectory").Attribute("physicalPath").Value);
			var webConfig = XDocument.Load(Path.Combine(frontend, "web.config"));
			Assert.Equal("application/json", webConfig.Descendants("mimeMap").Single(map => map.Attribute("fileExtension").Value == ".json").Attribute("mimeType").Value);
			// After two frontend steps the custom headers still hold a single entry.
			Assert.Single(webConfig.Descendants("customHeaders").Elements("add"));
		}

		[Fact]
		public void ApplicationsNeedAnExistingSite()
		{
			using (var configurator = CreateConfigurator())
			{
				// The fresh config has no site named Calvemex, so both application steps throw.
				Assert.Throws<InvalidOperationException>(() => configurator.AddBackend("Calvemex", backend));
				Assert.Throws<InvalidOperationException>(() => configurator.AddFrontend("Calvemex", frontend));
			}
		}

		[Fact]
		public void HttpsSiteServesTheCertificateFromTheStore()
		{
			// Built from its DER bytes. Its hash goes to the configurator, and its thumbprint is
			// looked for in the written config below.
			var certificate = new X509Certificate2(Convert.FromBase64String(certificateBase64));
			using (var store = new X509Store("Webhosting", StoreLocation.LocalMachine))
			{
				store.Open(OpenFlags.ReadWrite);
				// The certificate has to be in the store while the configurator runs, since the
				// store name and the hash are passed to it.
				store.Add(certificate);
				try
				{
					using (var configurator = CreateConfigurator())
					{
						configurator.AddCalveMexWithDefaultSite(backend, frontend, Protocol.Https, 443, certificate.GetCertHash(), "Webhosting");
						// A second HTTPS site given a hash other than the certificate's must fail
						// with ArgumentException. This call also runs while the store still holds
						// the certificate.
						Assert.Throws<ArgumentException>(() => configurator.AddCalveMexWithDefaultSite(backend, frontend, Protocol.Https, 443, new byte[20], "Webhosting"));
					}
				}
				finally
				{
					// Removed in finally, so a failing assertion does not leave the certificate in
					// the machine store.
					store.Remove(certificate);
				}
			}

			Assert.Equal("https *:443:", DescribeBindings(GetSite("Calvemex")));
			// Contains is ordinal and case-sensitive, so the config must hold the hash in the same
			// hexadecimal form as X509Certificate2.Thumbprint.
			Assert.Contains(certificate.Thumbprint, File.ReadAllText(ServerManager.ApplicationHostConfigurationPath));
		}

		[Fact]
		public void RestartNeedsTheAppPool()
		{
			using (var configurator = CreateConfigurator())
			{
				// Without the pool the restart throws. Once the pool step has run, the chained
				// restart must finish without an exception.
				Assert.Throws<InvalidOperationException>(() => configurator.RestartAppPool());
				configurator.AddCalvemexWebApplicationPool().RestartAppPool();
			}
		}

		/// <summary>A site the web service cannot run (an ftp site) is still listed, marked invalid.</summary>
		[Fact]
		public void SiteThatCannotBeReadIsListedInvalid()
		{
			// Replaces the whole config with a single FTP site and no pools or applications.
			File.WriteAllText(ServerManager.ApplicationHostConfigurationPath,
				"<configuration><system.applicationHost><sites><site name=\"Ftp\" id=\"1\"><bindings><binding protocol=\"ftp\" bindingInformation=\"*:21:\" /></bindings></site></sites></system.applicationHost></configuration>");

			// GetSite still finds the site, since Single would throw otherwise, and only IsValid
			// reports the problem.
			Assert.False(GetSite("Ftp").IsValid);
		}
	}
}
