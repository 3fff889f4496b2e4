/*
 * Drives the Plus6 sync layer with Moq fakes of the staff, leave, contract analysis and time
 * account cores. It checks the full sync data built by Plus6SyncDataSupplier, which gets each core
 * through a Lazy, then time booking conversion in both directions and the version compatibility
 * check. The full sync case traces two staff members from staff lookup through leave figures to
 * balances anchored on one working day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.Plus6Utils.Conversion;
using IXSALIA.TMWeb.Plus6Utils.DataSupplier;
using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;
using IXSALIA.TMWeb.Plus6Utils.SyncVersion;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccount;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.TimeBooking;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using Itenso.TimePeriod;
using Moq;
using Xunit;

namespace Plus6Utils.Tests
{
	public class Plus6SyncDataTests
	{
		/// <summary>Full sync data: only staff with a positive token; names cut to 64; a failed leave lookup leaves a bare entry; balances of days one to four back.</summary>
		[Fact]
		public async Task FullSyncDataOfRelevantStaff()
		{
			var anna = new StaffDto("Anna", "Berg") { Id = 1, StaffNumber = 10, IdentificationToken = 77 };
			// 40 characters each exceed the 64 character display name, and 3000000000 exceeds int
			// but fits uint, which shows where each field keeps or loses the number.
			var longNamed = new StaffDto(new string('f', 40), new string('s', 40)) { Id = 4, StaffNumber = 3000000000, IdentificationToken = 88 };
			var staffCore = new Mock<IStaffCore>();
			// Staff 2 has token 0 and staff 3 leaves it unset; neither may reach the sync data.
			staffCore.Setup(x => x.GetStaffAsync(true, It.IsAny<CancellationToken>())).ReturnsAsync(new[]
			{
				anna, new StaffDto { Id = 2, IdentificationToken = 0 }, new StaffDto { Id = 3 }, longNamed,
			});
			// This setup answers only for ids 1 and 4 in that order, the two relevant staff
			// members.
			staffCore.Setup(x => x.GetStaffAsync(It.Is<IEnumerable<long>>(ids => ids.SequenceEqual(new[] { 1L, 4L })), It.IsAny<CancellationToken>()))
				.ReturnsAsync(new List<StaffDto> { anna, longNamed });
			var leaveCore = new Mock<ILeaveCore>();
			// The expected MiscLeaveUsage of 1.75 equals PaidOffLeave 1 plus ExpiredLeave 0.5 plus
			// TakenOverLeave 0.25.
			leaveCore.Setup(x => x.GetStaffLeaveInformationAsync(1L, It.IsAny<Eq3Year>(), It.IsAny<CancellationToken>())).ReturnsAsync(new StaffLeaveInformationDto
			{
				StaffLeaveEntitlement = new StaffLeaveEntitlementDto { TotalLeaveEntitlement = 30, BasicLeaveEntitlement = 25, AdditionalLeaveEntitlement = 5, InheritedLeaveEntitlement = 2 },
				StaffLeaveUsage = new StaffLeaveUsageDto { TakenLeave = 3, PlannedLeave = 4, ResidualLeave = 23, PaidOffLeave = 1, ExpiredLeave = 0.5, TakenOverLeave = 0.25 },
			});
			// The lookup for staff 4 fails; the test expects that member kept with empty leave
			// values (LeaveResidual null) instead of the whole call failing.
			leaveCore.Setup(x => x.GetStaffLeaveInformationAsync(4L, It.IsAny<Eq3Year>(), It.IsAny<CancellationToken>())).ThrowsAsync(new InvalidOperationException());
			var day = new Date(2024, 3, 10);
			var contractCore = new Mock<IContractAnalysisCore>();
			// Every timestamp maps to working day 10 March 2024, the anchor for both the four
			// previous days and the month.
			contractCore.Setup(x => x.GetWorkingDayDefinitionOfTimestampAsync(It.IsAny<long>(), It.IsAny<DateTime>(), It.IsAny<CancellationToken>())).ReturnsAsync(new WorkingDayDefinitionDto(1, day));
			contractCore.Setup(x => x.GetMonthDefinitionOfWorkingDayAsync(day, It.IsAny<long>(), It.IsAny<CancellationToken>()))
				.ReturnsAsync(new MonthDefinitionDto { FirstDayOfMonth = new Date(2024, 3, 1), LastDayOfMonth = new Date(2024, 3, 31) });
			var balanceCore = new Mock<ITimeAccountBalanceCore>();
			// Entries exist for the 10th, 9th and 7th only; the 8th and 6th must come out as zero,
			// and the 9 hours of the 10th are not among the four previous days.
			balanceCore.Setup(x => x.GetTimeBalanceEntriesForWorkingDaysAsync(It.IsAny<long>(), It.IsAny<IDateFrame>(), It.IsAny<CancellationToken>())).ReturnsAsync(new[]
			{
				new TimeBalanceEntryDto(1, day) { TotalTime = TimeSpan.FromHours(9) },
				new TimeBalanceEntryDto(1, new Date(2024, 3, 9)) { TotalTime = TimeSpan.FromHours(2) },
				new TimeBalanceEntryDto(1, new Date(2024, 3, 7)) { TotalTime = TimeSpan.FromHours(4) },
			});
			// Answered only for 1 to 31 March, the frame the month definition gives; Balance
			// becomes TimeAccount and SummedCreditedWorkedHours becomes
			// TotalCreditedHoursThisMonth.
			balanceCore.Setup(x => x.GetTimeBalanceForWorkingDaysAsync(It.IsAny<long>(), It.Is<IDateFrame>(f => f.FirstDate == new Date(2024, 3, 1) && f.LastDate == new Date(2024, 3, 31)), It.IsAny<CancellationToken>()))
				.ReturnsAsync(new TimeBalanceForRangeOfDaysDto { Balance = TimeSpan.FromHours(5), SummedCreditedWorkedHours = TimeSpan.FromHours(40) });
			var supplier = new Plus6SyncDataSupplier(new Lazy<IStaffCore>(() => staffCore.Object), new Lazy<ILeaveCore>(() => leaveCore.Object),
				new Lazy<IContractAnalysisCore>(() => contractCore.Object), new Lazy<ITimeAccountBalanceCore>(() => balanceCore.Object));

			var data = await supplier.GetTMWebToPlus6SyncDataAsync();

			Assert.Equal(new long[] { 1, 4 }, data.RelevantTMWebStaff.Select(x => x.Id));
			// Display names are surname, comma, forename with each part cut to 31 characters, 31 +
			// 2 + 31 = 64; StaffId is 0 for 3000000000, beyond int, while MediaId keeps token 88.
			Assert.Equal(new[] { "Berg, Anna/10/77", new string('s', 31) + ", " + new string('f', 31) + "/0/88" },
				data.StaffData.Select(x => $"{x.DisplayName}/{x.StaffId}/{x.MediaId}"));
			var info = data.StaffInfo.ToList();
			Assert.Equal(new object[] { 10u, 30d, 25d, 5d, 2d, 1.75, 3d, 4d, 23d },
				new object[] { info[0].StaffNumber, info[0].LeaveEntitlementSum, info[0].LeaveEntitlementNormal, info[0].LeaveEntitlementAdditional, info[0].LeaveEntitlementRemainingLastYear, info[0].MiscLeaveUsage, info[0].LeaveTaken, info[0].LeavePlanned, info[0].LeaveResidual });
			// StaffInfo keeps the large staff number as uint, unlike StaffData.
			Assert.Equal(3000000000u, info[1].StaffNumber);
			Assert.Null(info[1].LeaveResidual);
			Assert.Equal(new[] { 10L, 3000000000L }, data.StaffTimeBalanceData.Select(x => x.StaffNumber));
			var balance = data.StaffTimeBalanceData.First();
			// Counting back from the 10th: one day ago is the 9th (2 h), two the 8th (zero), three
			// the 7th (4 h), four the 6th (zero).
			Assert.Equal(new TimeSpan?[] { TimeSpan.FromHours(5), TimeSpan.FromHours(40), TimeSpan.FromHours(2), TimeSpan.Zero, TimeSpan.FromHours(4), TimeSpan.Zero },
				new TimeSpan?[] { balance.TimeAccount, balance.TotalCreditedHoursThisMonth, balance.CreditedHoursOneDayAgo, balance.CreditedHoursTwoDaysAgo, balance.CreditedHoursThreeDaysAgo, balance.CreditedHoursFourDaysAgo });
		}

		/// <summary>Bookings sent to Plus6: breaks and cost centres go as Go, bookings without counterpart are left out (null), staff numbers beyond int become 0.</summary>
		[Theory]
		[InlineData(BookingType.Come, 10L, "Come/10/77")]
		[InlineData(BookingType.Break1Start, 10L, "Go/10/77")]
		[InlineData(BookingType.OfficialAbsence, 10L, "OfficialAbsence/10/77")]
		[InlineData(BookingType.UserCreated, 10L, null)]
		[InlineData(BookingType.Go, 3000000000L, "Go/0/77")]
		public void TimeBookingToPlus6(BookingType type, long staffNumber, string expected)
		{
			var booking = new TimeBookingDto { BookingType = type, Staff = new StaffDto { StaffNumber = staffNumber, IdentificationToken = 77 }, RelevantTimestamp = new DateTimeOffset(2024, 3, 10, 8, 0, 0, TimeSpan.Zero), TerminalId = 3 };

			// Single requires one result per booking, null included for a booking with no Plus6
			// counterpart.
			var converted = Plus6SyncServiceDtoConversion.ConvertTMWebToPlus6SyncServiceTimeBookings(new[] { booking }).Single();

			Assert.Equal(expected, converted == null ? null : $"{converted.BookingType}/{converted.StaffNumber}/{converted.MediaId}");
		}

		/// <summary>Bookings coming from Plus6: each type keeps its meaning in TMWeb and in the Plus6 booking model; unknown types become user created.</summary>
		[Theory]
		[InlineData(BookingTypePlus6SyncService.Come, BookingType.Come, Plus6BookingType.Come)]
		[InlineData(BookingTypePlus6SyncService.OfficialAbsence, BookingType.OfficialAbsence, Plus6BookingType.OfficialAbsence)]
		[InlineData(BookingTypePlus6SyncService.Unknown, BookingType.UserCreated, Plus6BookingType.Unknown)]
		public void TimeBookingFromPlus6(BookingTypePlus6SyncService type, BookingType tmWebType, Plus6BookingType plus6Type)
		{
			Assert.Equal(tmWebType, Plus6SyncServiceDtoConversion.ConvertPlusSyncService6ToTMWebBookingType(type));
			// The second path, ToPlus6TimeBooking, keeps Unknown as Unknown instead of turning it
			// into UserCreated.
			Assert.Equal(plus6Type, new TimeBookingPlus6SyncServiceDto { BookingType = type }.ToPlus6TimeBooking().BookingType);
		}

		/// <summary>Only major and minor decide the compatibility with the sync service.</summary>
		[Theory]
		[InlineData("1.0.7.3", Plus6SyncServiceCompatibilityType.FullyCompatible)]
		[InlineData("1.2", Plus6SyncServiceCompatibilityType.MinorCompatible)]
		[InlineData("2.0", Plus6SyncServiceCompatibilityType.NotCompatible)]
		[InlineData(null, Plus6SyncServiceCompatibilityType.Indeterminate)]
		public void CompatibilityWithSyncService(string version, Plus6SyncServiceCompatibilityType expected)
		{
			Assert.Equal(expected, Plus6SyncVersionUtils.GetCompatibilityWithRemoteStation(version == null ? null : new Version(version)));
		}
	}
}
