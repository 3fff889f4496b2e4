using System;
using System.Threading.Tasks;
using IXSALIA.Utils.SqlServer;
using IXSALIA.Utils.SqlServer.Compatibility;
using IXSALIA.Utils.SqlServer.Version;
using Xunit;

namespace SqlServer.Tests
{
	public class SqlServerTests
	{
		/// <summary>Registry version string to version type to rating, as GetSqlServerInstanceInformation chains them.</summary>
		[Theory]
		[InlineData("9.00.5000.00", SqlServerInstanceVersionType.v2005, SqlServerVersionCompatibilityType.TooOld)]
		[InlineData("10.0.1600.22", SqlServerInstanceVersionType.v2008, SqlServerVersionCompatibilityType.TooOld)]
		[InlineData("10.25", SqlServerInstanceVersionType.vAzure, SqlServerVersionCompatibilityType.TooOld)]
		[InlineData("10.3", SqlServerInstanceVersionType.v2008R2, SqlServerVersionCompatibilityType.Compatible)]
		[InlineData("10.50.1600.1", SqlServerInstanceVersionType.v2008R2, SqlServerVersionCompatibilityType.Compatible)]
		[InlineData("15.0.2000.5", SqlServerInstanceVersionType.v2019, SqlServerVersionCompatibilityType.Compatible)]
		[InlineData("16.0.1000.6", SqlServerInstanceVersionType.v2019, SqlServerVersionCompatibilityType.Compatible)]
		[InlineData("17.0.100.1", SqlServerInstanceVersionType.Newer, SqlServerVersionCompatibilityType.TooNew)]
		public void VersionStringIsRated(string versionString, SqlServerInstanceVersionType expectedVersion, SqlServerVersionCompatibilityType expectedCompatibility)
		{
			SqlServerInstanceVersionType version = SqlServerInstanceVersionUtils.GetSqlServerVersionTypeFromVersionString(versionString);

			Assert.Equal(expectedVersion, version);
			Assert.Equal(expectedCompatibility, SqlServerVersionCompatibilityUtils.GetCompatibilityType(version));
		}

		[Fact]
		public void UnknownVersionIsRatedUnknownAndBadStringsAreRejected()
		{
			Assert.Equal(SqlServerVersionCompatibilityType.Unknown, SqlServerVersionCompatibilityUtils.GetCompatibilityType(SqlServerInstanceVersionType.Unknown));
			Assert.Throws<ArgumentException>(() => SqlServerInstanceVersionUtils.GetSqlServerVersionTypeFromVersionString("abc"));
			Assert.Throws<ArgumentNullException>(() => SqlServerInstanceVersionUtils.GetSqlServerVersionTypeFromVersionString(null));
		}

		[Theory]
		[InlineData(@".\SQLEXPRESS", true, "SQLEXPRESS")]
		[InlineData(@"DBHOST\SQLEXPRESS", false, @"DBHOST\SQLEXPRESS")]
		[InlineData("DBHOST", false, "DBHOST")]
		public void LocalInstancePrefixIsRecognisedAndRemoved(string name, bool isLocal, string withoutPrefix)
		{
			Assert.Equal(isLocal, SqlServerInstanceNameUtils.IsNameOfLocalSqlServerInstance(name));
			Assert.Equal(withoutPrefix, SqlServerInstanceNameUtils.RemovePrefixForLocalInstance(name));
			Assert.Equal(withoutPrefix, SqlServerInstanceNameUtils.GetInitialCatalogWithoutServerPrefix(name));
		}

		/// <summary>How the setup tool's instance names are split into default/named, local/remote and the connection's data source.</summary>
		[Theory]
		[InlineData(@"DBHOST\MSSQLSERVER", true, false, "DBHOST")]
		[InlineData("DBHOST", true, false, "DBHOST")]
		[InlineData(@"DBHOST\SQLEXPRESS", false, false, @"DBHOST\SQLEXPRESS")]
		[InlineData(@".\SQLEXPRESS", false, true, null)]
		[InlineData(@"(local)\SQLEXPRESS", false, true, null)]
		[InlineData(@".\MSSQLSERVER", true, true, null)]
		public void InstanceNameIsClassified(string name, bool isDefault, bool isLocal, string dataSource)
		{
			Assert.Equal(isDefault, SqlServerInstance.IsDefaultInstanceFromSqlServerInstanceName(name));
			Assert.Equal(isLocal, SqlServerInstance.IsLocalInstanceFromSqlServerInstanceName(name));
			if (!isLocal)
			{
				using (var instance = new SqlServerInstance(name))
				{
					Assert.Equal(dataSource, instance.SqlServerInstanceNameForSqlConnection);
					Assert.Throws<InvalidOperationException>(() => instance.GetAuthModeOfLocalSqlServer());
				}
			}
			else if (isDefault)
			{
				Assert.Equal(Environment.MachineName, SqlServerInstance.GetSqlServerInstanceNameForSqlConnectionFromDefaultInstanceString(name));
			}
		}

		/// <summary>The connection test classifies the server's refusal of the login.</summary>
		[Theory]
		[InlineData(18456, AccessDatabaseTestResultType.AuthenticationOfUserFailed)]
		[InlineData(4060, AccessDatabaseTestResultType.UserCannotAccessDatabase)]
		[InlineData(53, AccessDatabaseTestResultType.UnknownError)]
		public async Task AccessDatabaseTestClassifiesRefusal(int errorNumber, AccessDatabaseTestResultType expected)
		{
			using (var server = new FakeTdsServer(errorNumber))
			{
				var connectionString = $"Data Source=127.0.0.1,{server.Port};Initial Catalog=TMWeb;User ID=user{errorNumber};Password=secret;Encrypt=False";

				Assert.Equal(expected, await new SqlConnectionTester().ExecuteAccessDatabaseTestAsync(connectionString));
			}
		}
	}
}
