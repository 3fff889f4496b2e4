/*
 * Checks that TmWebSqlServerInstance guards its recovery calls before it works with the database.
 * Each case creates an instance for a fixed server and database name, never connects it, and
 * expects an InvalidOperationException whose message names the problem. The database-name case
 * shows that the name check comes before the connection check.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IXSALIA.TMWeb.ConfigurationTool.SqlServerConfiguration.CalvemexWeb;
using Xunit;

namespace ConfigurationToolSql.Tests
{
	public class TmWebSqlServerInstanceTests
	{
		/// <summary>
		/// The same instance name serves every case, and no test here connects to it.
		/// </summary>
		private const string sqlServerInstanceName = @"127.0.0.1\TMWEB";

		/// <summary>
		/// Each row holds one recovery call as a delegate. The cast gives the lambda a delegate
		/// type so it can sit in an object array.
		/// </summary>
		public static IEnumerable<object[]> RecoveryCalls => new[]
		{
			new object[] { (Func<TmWebSqlServerInstance, Task>)(instance => instance.IsPredefinedAdministrativeUserExistingAsync()) },
			new object[] { (Func<TmWebSqlServerInstance, Task>)(instance => instance.GetPredefinedAdministrativeUserNameAsync()) },
			new object[] { (Func<TmWebSqlServerInstance, Task>)(instance => instance.IsRecoveryAvailableAsync()) },
			new object[] { (Func<TmWebSqlServerInstance, Task>)(instance => instance.CreateRecoveryEntriesAsync("secret", "admin")) }
		};

		/// <summary>The configuration tool's recovery steps run only on a connected instance.</summary>
		[Theory]
		[MemberData(nameof(RecoveryCalls))]
		public async Task RecoveryCallsNeedAConnection(Func<TmWebSqlServerInstance, Task> recoveryCall)
		{
			using (var instance = new TmWebSqlServerInstance(sqlServerInstanceName, "TMWeb"))
			{
				// ThrowsAsync awaits the call, so an exception inside the returned task counts as
				// well as one thrown directly.
				var exception = await Assert.ThrowsAsync<InvalidOperationException>(() => recoveryCall(instance));
				Assert.Contains("connected", exception.Message);
			}
		}

		/// <summary>The database name goes unquoted into the USE statement, so a name that could carry SQL is refused first.</summary>
		[Fact]
		public async Task DatabaseNameCarryingSqlIsRefused()
		{
			// This name holds spaces and a second statement after the database name.
			using (var instance = new TmWebSqlServerInstance(sqlServerInstanceName, "TMWeb DELETE FROM Recovery"))
			{
				var exception = await Assert.ThrowsAsync<InvalidOperationException>(() => instance.IsRecoveryAvailableAsync());
				// Only the name check's message fits here, which shows that check runs first,
				// since this instance is not connected either.
				Assert.Contains("declarer name", exception.Message);
			}
		}
	}
}
