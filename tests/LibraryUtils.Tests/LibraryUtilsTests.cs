/*
 * Tests shared helpers of the common utilities library: null argument guards, rounding a TimeSpan
 * to minutes, hex strings and bytes, enum selection and naming, and a task queue allowed one
 * running task. Only the queue test is asynchronous; it waits on a completion source with a
 * timeout.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Concurrency.Queuing;
using Xunit;

namespace LibraryUtils.Tests
{
	public class LibraryUtilsTests
	{
		[Fact]
		public void EnsureNotNullRejectsAnyNullArgument()
		{
			// No argument is null, and an empty array is a value, so this call must return without
			// throwing.
			CheckUtils.EnsureNotNull("a", 1, new object[0]);
			Assert.Throws<ArgumentNullException>(() => CheckUtils.EnsureNotNull("a", null));
			// The cast makes null one element of the params array; the next line passes a null
			// array itself.
			Assert.Throws<ArgumentNullException>(() => CheckUtils.EnsureNotNull((string)null));
			Assert.Throws<ArgumentNullException>(() => CheckUtils.EnsureNotNull((object[])null));
		}

		/// <summary>Rounding as the working day and time account calculations use it, and the premium's scaling.</summary>
		[Theory]
		[InlineData(5430, TimeSpanRoundingModeType.Nearest, 5460)]
		[InlineData(5429, TimeSpanRoundingModeType.Nearest, 5400)]
		[InlineData(5459, TimeSpanRoundingModeType.Down, 5400)]
		[InlineData(-30, TimeSpanRoundingModeType.Down, -60)]
		public void TimeSpanIsRoundedToMinutes(int seconds, TimeSpanRoundingModeType mode, int expectedSeconds)
		{
			// 5430 seconds are 90.5 minutes, so Nearest gives 91 minutes (5460); Down turns -30
			// seconds into -60, toward the lower minute rather than toward zero.
			Assert.Equal(TimeSpan.FromSeconds(expectedSeconds), TimeSpanUtils.Round(TimeSpan.FromSeconds(seconds), mode, TimeSpanRoundingUnitType.Minute));
			// 63 minutes times 0.75 are 47.25 minutes, which Round brings to 47.
			Assert.Equal(TimeSpan.FromMinutes(47), TimeSpan.FromMinutes(63).Multiply(0.75).Round());
		}

		[Fact]
		public void HexStringsOfTransponderUidsRoundTrip()
		{
			Assert.Equal(new byte[] { 0x04, 0xA1, 0xFF }, ByteUtils.ToByteArray("04a1FF"));
			Assert.Equal("04A1FF", new byte[] { 0x04, 0xA1, 0xFF }.ToHexString());
			// Three digits cannot fill whole bytes, so an odd length is refused.
			Assert.Throws<FormatException>(() => ByteUtils.ToByteArray("4A1"));
		}

		[Fact]
		public void EnumValuesAreSelectedAndNamed()
		{
			Assert.Equal(new[] { DayOfWeek.Sunday, DayOfWeek.Saturday }, EnumUtils.GetValuesStartingWith<DayOfWeek>("S").ToArray());
			Assert.Equal("Friday", DayOfWeek.Friday.GetNameOfValue());
			Assert.Equal("42", ((DayOfWeek)42).GetNameOfValue());
			Assert.False(EnumUtils.IsDefined((DayOfWeek)42));
		}

		/// <summary>The export queue runs one task at a time in order; a failing task does not stop it and a cancelled one is skipped.</summary>
		[Fact]
		public async Task QueueRunsTasksOneByOneInOrder()
		{
			IEq3TaskQueue queue = Eq3TaskQueue.Create<LibraryUtilsTests>(maximumConcurrencyTasks: 1);
			var log = new ConcurrentQueue<string>();
			int running = 0, maximumRunning = 0;
			var done = new TaskCompletionSource<bool>();
			Func<string, Func<Task>> work = name => async () =>
			{
				// Each run counts itself in and out; maximumRunning keeps the highest count seen,
				// which must stay 1.
				maximumRunning = Math.Max(maximumRunning, Interlocked.Increment(ref running));
				await Task.Delay(20);
				log.Enqueue(name);
				Interlocked.Decrement(ref running);
				if (name == "fails") throw new InvalidOperationException(name);
				if (name == "last") done.SetResult(true);
			};

			queue.Enqueue(work("first"), "first", CancellationToken.None);
			queue.Enqueue(work("fails"), "fails", CancellationToken.None);
			// This token is already cancelled, so the task must never run or reach the log.
			queue.Enqueue(work("cancelled"), "cancelled", new CancellationToken(true));
			queue.Enqueue(work("last"), "last", CancellationToken.None);

			// The five second delay keeps the test from hanging if last never completes.
			Assert.Same(done.Task, await Task.WhenAny(done.Task, Task.Delay(5000)));
			Assert.Equal(new[] { "first", "fails", "last" }, log.ToArray());
			Assert.Equal(1, maximumRunning);
		}
	}
}
