/*
 * Checks that the transaction wrapper begins a ReadCommitted transaction only when none is active,
 * commits it after successful work, and rolls it back when the work throws or a rollback was
 * requested. When a transaction is already active, the wrapper leaves it untouched. A recording
 * fake serves as both handler and transaction, so every call lands in one log that each case
 * compares as a joined string. Further cases cover a failing rollback, a failing begin, and a core
 * built by Unity that requests the rollback on itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebTransaction;
using IXSALIA.TMWeb.TMWebTransaction.Interfaces;
using Unity;
using Xunit;

namespace Transaction.Tests
{
	public class TransactionHandlerWrapperTests
	{
		/// <summary>
		/// BeginTransaction returns the fake itself, so Commit, Rollback and Dispose on the
		/// transaction append to the same Calls log as begin.
		/// </summary>
		private class FakeHandler : ITransactionHandler, ITMWebTransaction
		{
			public readonly List<string> Calls = new List<string>();
			public bool IsActive;
			public bool FailRollback;
			public bool FailBegin;

			public bool ShouldRollbackTransaction { get; set; }
			public bool IsTransactionActive() => IsActive;
			/// <summary>
			/// A failing begin throws before logging, so the log records no begin entry.
			/// </summary>
			public ITMWebTransaction BeginTransaction(IsolationLevel isolationLevel) { if (FailBegin) throw new DataException("begin failed"); Calls.Add("begin " + isolationLevel); return this; }
			public void Commit() => Calls.Add("commit");
			/// <summary>
			/// The attempt is logged before the throw, so a failing rollback still shows in the
			/// expected log.
			/// </summary>
			public void Rollback() { Calls.Add("rollback"); if (FailRollback) throw new InvalidOperationException("rollback failed"); }
			public void Dispose() => Calls.Add("dispose");
		}

		/// <summary>Uses the core's wrapper the way the cores do, asking for a rollback on the core itself.</summary>
		private class RollbackRequestingCore : TransactionCore
		{
			/// <summary>
			/// The flag is set on the core, not on the handler, yet the test expects the handler's
			/// transaction to roll back. Task.Yield makes the work resume asynchronously before it
			/// sets the flag.
			/// </summary>
			public Task<int> WorkAsync() => GenerateTransactionHandlerWrapper(IsolationLevel.Serializable).ExecuteWithTransactionAsync(async () =>
			{
				await Task.Yield();
				ShouldRollbackTransaction = true;
				return 1;
			});
		}

		/// <summary>
		/// Columns are sync, active, rollbackRequested, fails and the expected log. For example,
		/// the row true, false, false, true runs the synchronous path, the work throws
		/// TimeoutException, and the log must read begin then rollback.
		/// </summary>
		[Theory]
		[InlineData(false, false, false, false, "begin ReadCommitted,commit")]
		[InlineData(true, false, false, false, "begin ReadCommitted,commit")]
		[InlineData(false, false, true, false, "begin ReadCommitted,rollback")]
		[InlineData(false, false, false, true, "begin ReadCommitted,rollback")]
		[InlineData(true, false, false, true, "begin ReadCommitted,rollback")]
		[InlineData(false, true, false, false, "")]
		[InlineData(false, true, false, true, "")]
		public async Task Execute_CommitsOrRollsBackOnlyTheTransactionItBegan(bool sync, bool active, bool rollbackRequested, bool fails, string expectedCalls)
		{
			var handler = new FakeHandler { IsActive = active, ShouldRollbackTransaction = rollbackRequested };
			var wrapper = new TransactionHandlerWrapper(handler);
			Func<int> work = () => fails ? throw new TimeoutException() : 42;

			// The synchronous result is wrapped in a completed task so both paths share the same
			// assertions. The async path runs the work on the thread pool.
			Func<Task<int>> execute = sync
				? () => Task.FromResult(wrapper.ExecuteWithTransaction(work))
				: (Func<Task<int>>)(() => wrapper.ExecuteWithTransactionAsync(() => Task.Run(work)));

			if (fails)
			{
				await Assert.ThrowsAsync<TimeoutException>(execute);
			}
			else
			{
				Assert.Equal(42, await execute());
			}
			Assert.Equal(expectedCalls, string.Join(",", handler.Calls));
		}

		/// <summary>
		/// The InvalidOperationException from the rollback must not replace the work's
		/// TimeoutException.
		/// </summary>
		[Fact]
		public async Task ExecuteAsync_FailedRollbackKeepsTheWorkException()
		{
			var handler = new FakeHandler { FailRollback = true };

			await Assert.ThrowsAsync<TimeoutException>(() => new TransactionHandlerWrapper(handler)
				.ExecuteWithTransactionAsync(() => Task.FromException<int>(new TimeoutException())));
			Assert.Equal("begin ReadCommitted,rollback", string.Join(",", handler.Calls));
		}

		[Fact]
		public void Execute_FailedBeginSurfacesItsException()
		{
			var handler = new FakeHandler { FailBegin = true };

			Assert.Throws<DataException>(() => new TransactionHandlerWrapper(handler).ExecuteWithTransaction(() => 42));
		}

		[Fact]
		public async Task TransactionCore_RollbackRequestedOnCoreRollsBackInjectedHandlersTransaction()
		{
			var handler = new FakeHandler();
			// Unity builds the unregistered core type and supplies the registered fake handler to
			// it.
			var container = new UnityContainer();
			container.RegisterInstance<ITransactionHandler>(handler);

			Assert.Equal(1, await container.Resolve<RollbackRequestingCore>().WorkAsync());
			Assert.Equal("begin Serializable,rollback", string.Join(",", handler.Calls));
		}
	}
}
