/*
 * Guards the numbering of ExceptionType and the parameters the exception classes report. Duplicate
 * and changed codes are caught directly. Reflection instantiates every concrete exception that has
 * a public parameterless constructor and a name matching an enum member, and checks that it
 * reports that member. Further cases cover the inner exception of the user table config wrapper,
 * and the order of the staff and day parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebException;
using IXSALIA.TMWeb.TMWebException.CreditedTimeOverview;
using IXSALIA.TMWeb.TMWebException.Parameter;
using IXSALIA.TMWeb.TMWebException.TimeAccount;
using IXSALIA.TMWeb.TMWebException.User;
using IXSALIA.TMWeb.TMWebException.UserTableConfig;
using Itenso.TimePeriod;
using Xunit;

namespace Exception.Tests
{
	public class ExceptionTests
	{
		[Fact]
		public void ErrorCodesAreUnique()
		{
			var codes = Enum.GetValues(typeof(ExceptionType)).Cast<int>().ToList();
			// Enum.GetValues returns one value per name, so two names sharing a number leave fewer
			// distinct values than names.
			Assert.Equal(Enum.GetNames(typeof(ExceptionType)).Length, codes.Distinct().Count());
		}

		/// <summary>Codes of both merged pieces keep the numbers their comments name.</summary>
		[Theory]
		[InlineData(ExceptionType.AuthenticationFailedException, 0)]
		[InlineData(ExceptionType.CouldNotGetContractException, 27)]
		[InlineData(ExceptionType.ContractAssignmentIsAlreadyExisting, 40)]
		[InlineData(ExceptionType.LeaveEntitlementDefinitionIsInvalidException, 202)]
		[InlineData(ExceptionType.ImportFileInvalidException, 209)]
		[InlineData(ExceptionType.HolidayRegionNotFoundException, 3014)]
		[InlineData(ExceptionType.UserNotFoundException, 105)]
		[InlineData(ExceptionType.StaffNotFoundException, 406)]
		[InlineData(ExceptionType.ShiftUserLimitExceededException, 5800)]
		public void ErrorCodesAreStable(ExceptionType type, int code)
		{
			// The cast gives the enum's underlying number, the code the exception carries.
			Assert.Equal(code, (int)type);
		}

		/// <summary>An exception named like an error code reports that code.</summary>
		[Fact]
		public void ExceptionsCarryTheirOwnType()
		{
			// GetConstructor(Type.EmptyTypes) finds only public parameterless constructors, so
			// exceptions that need arguments are skipped. Enum.IsDefined with a string compares
			// case-sensitive names.
			var wrong = typeof(TMWebBaseException).Assembly.GetTypes()
				.Where(t => typeof(TMWebBaseException).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null
					&& Enum.IsDefined(typeof(ExceptionType), t.Name))
				.Where(t => ((TMWebBaseException)Activator.CreateInstance(t)).ExceptionType.ToString() != t.Name)
				.Select(t => t.Name).ToList();
			Assert.Empty(wrong);
		}

		/// <summary>UserTableConfigCore creates a default entry only when the wrapped cause is a missing user.</summary>
		[Fact]
		public void WrapperExposesInnerTMWebException()
		{
			var wrapped = new CouldNotGetUserTableConfigEntryException(new UserNotFoundException(7));
			Assert.Equal(ExceptionType.CouldNotGetUserTableConfigEntry, wrapped.ExceptionType);
			Assert.Equal(ExceptionType.UserNotFoundException, wrapped.InnerTMWebException.ExceptionType);
			// A cause that is not a TMWeb exception leaves InnerTMWebException null, so the
			// missing-user case can't be detected from it.
			Assert.Null(new CouldNotGetUserTableConfigEntryException(new InvalidOperationException()).InnerTMWebException);
		}

		[Fact]
		public void ClosedTimeAccountReportsStaffThenClosingDate()
		{
			var date = new Date(2024, 3, 31);
			// With the staff data given, the staff parameter comes first and the day second.
			var parameters = new DataCannotBeEditedInClosedTimeAccountTimeRangeException(date, "Ada", "Lovelace", 12).Parameters.ToList();
			Assert.Equal("Staff,Day", string.Join(",", parameters.Select(p => p.ParameterType)));
			Assert.Equal(12, ((StaffErrorParameter)parameters[0]).StaffNumber);
			Assert.Equal(date.DateTime, ((DayErrorParameter)parameters[1]).Day);
			// With only the date given, the day is the one parameter, and with no arguments there
			// is none.
			Assert.Equal(ErrorParameterType.Day, Assert.Single(new DataCannotBeEditedInClosedTimeAccountTimeRangeException(date).Parameters).ParameterType);
			Assert.Empty(new DataCannotBeEditedInClosedTimeAccountTimeRangeException().Parameters);
		}

		[Fact]
		public void StaffOfFailedOverviewBecomeStaffParametersInOrder()
		{
			var staff = new[] { new MinimalStaffDto { StaffNumber = 2, Forename = "B" }, new MinimalStaffDto { StaffNumber = 1, Forename = "A" } };
			var parameters = new CreditedTimeOverviewForSeveralStaffCouldNotBeGeneratedException(staff).Parameters.Cast<StaffErrorParameter>();
			// The order is that of the array given (2, then 1), not sorted by staff number.
			Assert.Equal<long>(new long[] { 2, 1 }, parameters.Select(p => p.StaffNumber));
		}
	}
}
