/*
 * Checks contract-assignment lookup and evaluation-month ranges against data in 2020, a leap year,
 * so February ends on the 29th. ContractOfDate queries dates on each side of every assignment
 * boundary. DaysOfEvaluationMonthMarch tests both ends of the March evaluation month and the day
 * just outside each end. The last test covers a null definition in the comparer.
 */
using System;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth;
using Itenso.TimePeriod;
using Xunit;

namespace TMWebModel.Tests
{
	public class ContractTests
	{
		/// <summary>An assignment lasts until the next one starts; an assignment without a contract ends the previous one.</summary>
		[Theory]
		[InlineData(2020, 1, 31, 1L)]
		[InlineData(2020, 2, 1, 2L)]
		[InlineData(2020, 2, 29, 2L)]
		[InlineData(2020, 3, 1, null)]
		[InlineData(2019, 12, 31, null)]
		public void ContractOfDate(int year, int month, int day, long? contractId)
		{
			// The assignments are listed out of start order, with the contract-less one from 1
			// March first. The expectations below only hold if they are ordered by
			// StartOfAssignment; for example, First() must be the January assignment.
			var assignments = ContractAssignmentsOfStaffDto.GenerateContractAssignmentsOfStaffDto(7, new[]
			{
				new ContractAssignmentDataDto { StaffId = 7, StartOfAssignment = new Date(2020, 3, 1) },
				new ContractAssignmentDataDto { StaffId = 7, Contract = new ContractDto { ContractId = 1 }, StartOfAssignment = new Date(2020, 1, 1) },
				new ContractAssignmentDataDto { StaffId = 7, Contract = new ContractDto { ContractId = 2 }, StartOfAssignment = new Date(2020, 2, 1) },
			});

			// Traced cases: 29 Feb lies in the assignment started 1 Feb, so contract 2. From 1
			// March the assignment has no contract, giving null. 31 Dec 2019 precedes every
			// assignment, so it also gives null.
			Assert.Equal(contractId, assignments.GetContract(new Date(year, month, day))?.ContractId);
			Assert.Equal(new Date(2020, 1, 1), assignments.DateOfFirstContractAssignment);
			// The first assignment ends on 31 Jan, one day before the next one starts on 1 Feb.
			Assert.Equal(new Date(2020, 1, 31), assignments.First().LastDayOfAssignment);
			// No input sets an end, and the last assignment has no successor to derive one from.
			Assert.False(assignments.Last().IsLastDayOfAssignmentExplicitlySet);
		}

		/// <summary>Evaluation months start on the given day of the same or the previous calendar month, at most on its last day.</summary>
		[Theory]
		[InlineData(EvaluationMonthType.CalendarMonth, FirstDayOfEvaluationMonthTimeRangeType.FirstDayOfMonth, 0, 3, 1, 3, 31)]
		[InlineData(EvaluationMonthType.CalendarMonth, FirstDayOfEvaluationMonthTimeRangeType.SpecificDayOfMonth, 21, 3, 21, 4, 20)]
		[InlineData(EvaluationMonthType.PreviousCalendarMonth, FirstDayOfEvaluationMonthTimeRangeType.SpecificDayOfMonth, 21, 2, 21, 3, 20)]
		[InlineData(EvaluationMonthType.PreviousCalendarMonth, FirstDayOfEvaluationMonthTimeRangeType.SpecificDayOfMonth, 31, 2, 29, 3, 30)]
		public void DaysOfEvaluationMonthMarch(EvaluationMonthType monthType, FirstDayOfEvaluationMonthTimeRangeType firstDayType, int firstDay,
			int firstMonth, int firstDayOfMonth, int lastMonth, int lastDayOfMonth)
		{
			// Traced last case: with PreviousCalendarMonth and FirstDay 31, March's month starts
			// on 29 Feb, the last day of February 2020, and ends on 30 March, the day before 31
			// March.
			var definition = new ContractEvaluationMonthTimeRangeDefinitionDto { MonthType = monthType, FirstDayType = firstDayType, FirstDay = firstDay };
			var first = new Date(2020, firstMonth, firstDayOfMonth);
			var last = new Date(2020, lastMonth, lastDayOfMonth);

			Assert.True(definition.IsDateWithinMonth(first, 2020, YearMonth.March));
			Assert.True(definition.IsDateWithinMonth(last, 2020, YearMonth.March));
			// Stepping one day past either end must fall outside the month, which pins the range
			// exactly.
			Assert.False(definition.IsDateWithinMonth(first - TimeSpan.FromDays(1), 2020, YearMonth.March));
			Assert.False(definition.IsDateWithinMonth(last + TimeSpan.FromDays(1), 2020, YearMonth.March));
		}

		[Fact]
		public void MissingDefinitionEqualsCalendarMonths()
		{
			var comparer = new ContractEvaluationMonthTimeRangeDefinitionDtoComparer();

			// A null definition counts as equal to FirstDayOfMonth calendar months even with
			// FirstDay 15, so FirstDay is not compared for that type. A specific day of 15
			// differs.
			Assert.True(comparer.Equals(null, new ContractEvaluationMonthTimeRangeDefinitionDto { MonthType = EvaluationMonthType.CalendarMonth, FirstDayType = FirstDayOfEvaluationMonthTimeRangeType.FirstDayOfMonth, FirstDay = 15 }));
			Assert.False(comparer.Equals(null, new ContractEvaluationMonthTimeRangeDefinitionDto { MonthType = EvaluationMonthType.CalendarMonth, FirstDayType = FirstDayOfEvaluationMonthTimeRangeType.SpecificDayOfMonth, FirstDay = 15 }));
		}
	}
}
