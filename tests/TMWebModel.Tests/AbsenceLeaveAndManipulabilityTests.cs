using System;
using System.Linq;
using IXSALIA.TMWeb.TMWebException.TimeAccount;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation;
using IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Itenso.TimePeriod;
using Xunit;

namespace TMWebModel.Tests
{
	public class AbsenceLeaveAndManipulabilityTests
	{
		private static AbsenceCalculationBaseSourceDto Source(long staffId) =>
			new AbsenceCalculationBaseSourceDto(AbsenceCalculationBaseSourceType.StaffAbsence, 5, staffId, new Date(2024, 3, 4), new Date(2024, 3, 8));

		/// <summary>Equal sources are one dictionary key, so their credited hours add up; another staff member is another key.</summary>
		[Fact]
		public void CreditedHoursAddUpPerEqualSource()
		{
			var evaluation = new EvaluationOfAbsencesForProcessingDto();
			evaluation.AddCreditedHoursForAbsenceCause(Source(1), TimeSpan.FromHours(2));
			evaluation.AddCreditedHoursForAbsenceCause(Source(1), TimeSpan.FromHours(3));
			evaluation.AddCreditedHoursForAbsenceCause(Source(2), TimeSpan.FromHours(4));

			Assert.Equal(TimeSpan.FromHours(5), evaluation.CreditedHoursPerAbsenceCalculationBaseSource[Source(1)]);
			Assert.Equal(2, evaluation.CreditedHoursPerAbsenceCalculationBaseSource.Count);
			Assert.Equal(TimeSpan.FromHours(9), evaluation.TotalCreditedHours);
		}

		/// <summary>Absences of causes with equal Id are grouped together and the day's credit is their sum.</summary>
		[Fact]
		public void AbsencesOfWorkingDayGroupedByCause()
		{
			EvaluatedAbsenceDto Evaluated(long causeId, int hours, AbsenceDayEvaluationResultType dayEvaluation) => new EvaluatedAbsenceDto
			{
				Absence = new StaffAbsenceDto { AbsenceCause = new MinimumAbsenceCauseDto { Id = causeId } },
				CreditedHours = TimeSpan.FromHours(hours),
				DayEvaluation = dayEvaluation,
			};
			var day = new AbsenceEvaluationOfWorkingDayDto(1, new Date(2024, 3, 4), new[]
			{
				Evaluated(7, 4, AbsenceDayEvaluationResultType.Half), Evaluated(7, 4, AbsenceDayEvaluationResultType.Half), Evaluated(8, 8, AbsenceDayEvaluationResultType.Full),
			}, true);

			Assert.Equal(TimeSpan.FromHours(16), day.TotalCreditedTime);
			Assert.Equal(2, day.AbsenceDayEvaluationsPerAbsenceCause.Single(x => x.Key.Id == 7).Value.Count());
			Assert.True(day.EvaluatedAbsences.Last().IsFullDayAbsence);
		}

		/// <summary>Rows and columns are lower bounds: the greatest bound not above age and seniority wins.</summary>
		[Theory]
		[InlineData(25, 0, 24)]
		[InlineData(26, 3, 26)]
		[InlineData(45, 9, 32)]
		[InlineData(45, 10, 33)]
		public void LeaveEntitlementOfAgeAndSeniority(int age, int seniority, int entitlement)
		{
			var matrix = new LeaveEntitlementMatrixDto
			{
				AgeOfStaff = { 0, 26, 30 },
				SenioritiesOfStaff = { 10, 0 },
				Entitlements = { new[] { 25, 24 }, new[] { 27, 26 }, new[] { 33, 32 } },
			};

			Assert.Equal(entitlement, matrix[age, seniority]);
			Assert.Throws<ArgumentOutOfRangeException>(() => matrix[-1, seniority]);
		}

		/// <summary>A closed time account of an imported manipulability blocks the manipulation with the staff's details.</summary>
		[Fact]
		public void ClosedTimeAccountPreventsManipulation()
		{
			var manipulability = new ObjectManipulabilityDto();
			manipulability.ThrowIfNotManipulable();
			var ofStaff = new ObjectManipulabilityDto();
			ofStaff.AddReason(new TimeAccountOfStaffIsClosedManipulabilityReasonDto { Staff = new StaffDto { StaffNumber = 12 }, ClosingDate = new Date(2024, 1, 31) });
			manipulability.Import(ofStaff);

			Assert.True(manipulability.IsNotManipulableBecauseOfClosedTimeAccount);
			Assert.Throws<DataCannotBeEditedInClosedTimeAccountTimeRangeException>(() => manipulability.ThrowIfNotManipulable());
		}

		/// <summary>The staff counts as deleted even if its user remains; it does not when it could not be deleted.</summary>
		[Theory]
		[InlineData(DeleteStaffWithAssignedUserResultType.StaffAndAssignedUserHaveBeenDeleted, true)]
		[InlineData(DeleteStaffWithAssignedUserResultType.StaffHasBeenDeletedButAssignedUserIsNotDeletable, true)]
		[InlineData(DeleteStaffWithAssignedUserResultType.StaffCannotBeDeletedWithAssignedUser, false)]
		[InlineData((DeleteStaffWithAssignedUserResultType)0, false)]
		public void StaffDeletionSuccess(DeleteStaffWithAssignedUserResultType resultType, bool wasSuccessful)
		{
			Assert.Equal(wasSuccessful, new DeleteStaffWithAssignedUserResultDto { ResultType = resultType }.WasSuccessful);
		}
	}
}
