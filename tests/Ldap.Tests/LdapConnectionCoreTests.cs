using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebLdap;
using Xunit;

namespace Ldap.Tests
{
	/// <summary>
	/// Runs Debian's slapd on a free port of 127.0.0.1 with a config and a tiny directory in a temp folder.
	/// slapd takes only DNs as bind names, so the suffix is chosen such that "cn=alice,o=test" + "@" + "127.0.0.1",
	/// the name LdapConnectionCore binds with, is the DN of alice; defaultsearchbase answers the search without base
	/// as Active Directory does.
	/// </summary>
	public sealed class SlapdFixture : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "slapd-" + Guid.NewGuid().ToString("N"));
		private readonly Process slapd;

		public int Port { get; }

		public SlapdFixture()
		{
			Directory.CreateDirectory(Path.Combine(folder, "db"));
			var config = Path.Combine(folder, "slapd.conf");
			var ldif = Path.Combine(folder, "data.ldif");
			File.WriteAllText(config, $"include /etc/ldap/schema/core.schema\ndefaultsearchbase \"o=test@127.0.0.1\"\npidfile {folder}/slapd.pid\n" +
				$"modulepath /usr/lib/ldap\nmoduleload back_mdb\ndatabase mdb\nsuffix \"o=test@127.0.0.1\"\ndirectory {folder}/db\n");
			File.WriteAllText(ldif, "dn: o=test@127.0.0.1\nobjectClass: organization\no: test@127.0.0.1\n\n" +
				"dn: cn=alice,o=test@127.0.0.1\nobjectClass: person\ncn: alice\nsn: Alice\nuserPassword: secret\n");
			using (var slapadd = Process.Start(new ProcessStartInfo("/usr/sbin/slapadd", $"-f {config} -l {ldif}") { UseShellExecute = false }))
			{
				slapadd.WaitForExit();
				Assert.Equal(0, slapadd.ExitCode);
			}

			Port = FreePort();
			slapd = Process.Start(new ProcessStartInfo("/usr/sbin/slapd", $"-f {config} -h ldap://127.0.0.1:{Port}/ -d 0") { UseShellExecute = false });
			for (var attempt = 0; ; attempt++)
			{
				try
				{
					using (new TcpClient("127.0.0.1", Port))
					{
						return;
					}
				}
				catch (SocketException) when (attempt < 100 && !slapd.HasExited)
				{
					Thread.Sleep(100);
				}
			}
		}

		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public void Dispose()
		{
			slapd.Kill();
			slapd.WaitForExit();
			Directory.Delete(folder, true);
		}
	}

	public class LdapConnectionCoreTests : IClassFixture<SlapdFixture>
	{
		private readonly SlapdFixture slapd;

		public LdapConnectionCoreTests(SlapdFixture slapd)
		{
			this.slapd = slapd;
		}

		/// <summary>
		/// Sign-in binds as user@domain on LDAP://domain:port. A wrong password or a closed port throws on Mono
		/// (Novell's LdapException, not DirectoryServicesCOMException); LdapCore, the caller, turns that into a refused sign-in.
		/// </summary>
		[Theory]
		[InlineData("secret", true, true)]
		[InlineData("wrong", true, false)]
		[InlineData("secret", false, false)]
		public async Task Login(string password, bool toServer, bool expected)
		{
			bool loggedIn;
			try
			{
				loggedIn = await new LdapConnectionCore().LoginAsync("cn=alice,o=test", password, "127.0.0.1", toServer ? slapd.Port : SlapdFixture.FreePort());
			}
			catch (Exception)
			{
				loggedIn = false;
			}

			Assert.Equal(expected, loggedIn);
		}
	}
}
