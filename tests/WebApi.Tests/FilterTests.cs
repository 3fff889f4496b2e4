/*
 * Tests the Web API's authorization and restriction filters by sending requests through an
 * in-memory HttpServer. Every request goes through SendAsync, which builds a new Unity container
 * holding the fake cores below, applies WebApiConfig to a new HttpConfiguration, sets the thread
 * principal for the given user id and returns the status code and body text. FilterTestController
 * offers one action guarded by VerifyFeature and AccessResource and one guarded by
 * CheckRestrictions. A further test calls the time account trend route, whose action makes its own
 * checks. The static restrictionCore is shared by all requests, so the tests that depend on its
 * flag set it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using IXSALIA.TMWeb.TMWebApi;
using IXSALIA.TMWeb.TMWebApi.Attributes;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Selection;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.SignIn;
using IXSALIA.TMWeb.TMWebApi.UserRight;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Core;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model;
using IXSALIA.TMWeb.TMWebException.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;
using IXSALIA.TMWeb.TMWebModel.User.UserRight;
using IXSALIA.TMWeb.TMWebUtils.Restriction;
using Unity;
using Xunit;

namespace WebApi.Tests
{
	/// <summary>
	/// Test controller under api/filter-test; each action carries the filter attributes under test
	/// and returns a fixed result, so the response shows whether the filters let the request
	/// through.
	/// </summary>
	[RoutePrefix("api/filter-test")]
	public class FilterTestController : TMWebBaseController
	{
		/// <summary>
		/// Succeeds only when VerifyFeature finds the feature usable by the caller and
		/// AccessResource accepts the selected staff. The body is the signed-in user's id, so user
		/// 1 gets "1".
		/// </summary>
		[HttpPost]
		[Route("working-day-list")]
		[VerifyFeature(FeatureTypeWebApi.GenerateWorkingDayListForAllStaff)]
		public long Generate([FromBody][AccessResource] StaffAndTimeFrameSelectionBindingModel<SingleStaffSelectionBindingModel, YearSelection> selection) => GetUserId();

		/// <summary>
		/// Guarded only by CheckRestrictions; the constant body lets the test tell a passed request
		/// from a refused one.
		/// </summary>
		[HttpGet]
		[Route("evaluation")]
		[CheckRestrictions]
		public string Evaluate() => "evaluated";
	}

	public class FilterTests
	{
		/// <summary>User 1 may see the working day list and the time balances of the staff of staff group 10 (staff 5); user 2 has no rights.</summary>
		private class FeatureCore : IFeatureCore
		{
			/// <summary>
			/// Only user id 1 gets rights. Any other id, including 2, gets an empty rights set, so
			/// the tests expect the feature check to answer 403 for it.
			/// </summary>
			public Task<UserRightsWithAccessableStaffResources> GetUsableFeaturesAsync(long userId, CancellationToken cancellationToken = default)
			{
				var usableFeatures = new UserRightsWithAccessableStaffResources();
				if (userId == 1)
				{
					// Both rights point at staff group 10, which UserRightHandlerForStaffGroups
					// resolves to staff 5 alone; a request for staff 7 therefore falls outside the
					// user's staff.
					usableFeatures.Add(UserRightType.SeeWorkingDayList, new List<StaffAccessRightDto> { new StaffAccessRightDto { Type = StaffAccessRightType.StaffOfStaffGroups, Ids = new long[] { 10 } } });
					usableFeatures.Add(UserRightType.SeeTimeBalances, new List<StaffAccessRightDto> { new StaffAccessRightDto { Type = StaffAccessRightType.StaffOfStaffGroups, Ids = new long[] { 10 } } });
				}

				return Task.FromResult(usableFeatures);
			}

			public UserRightConfigurationProblems GetUserRightConfigurationProblems(DetailedUserDto user) => throw new NotSupportedException();
		}

		/// <summary>
		/// Returns each given group id unchanged as an accessible group; group 10 contains staff 5
		/// and every other group is empty.
		/// </summary>
		private class UserRightHandlerForStaffGroups : IUserRightHandlerForStaffGroups
		{
			public IEnumerable<MinimumStaffGroupDto> GetAccessableStaffGroups(IEnumerable<long> explicitlyAccessableStaffGroupIds) => explicitlyAccessableStaffGroupIds.Select(id => new MinimumStaffGroupDto { StaffGroupId = id });

			public Task<IEnumerable<StaffDto>> GetAccessableStaffAsync(IEnumerable<long> explicitlyAccessableStaffGroupIds, bool? staffActivity, CancellationToken cancellationToken = default) =>
				Task.FromResult<IEnumerable<StaffDto>>(explicitlyAccessableStaffGroupIds.Contains(10) ? new[] { new StaffDto { Id = 5 } } : new StaffDto[0]);
		}

		/// <summary>
		/// Only the evaluation check does anything: it throws StaffLimitReachedException while
		/// IsStaffLimitReached is true. Every other member throws NotSupportedException.
		/// </summary>
		private class RestrictionCore : IRestrictionCore
		{
			public bool IsStaffLimitReached { get; set; }

			public IRestrictionHolder<int> StaffAmountRestrictionHolder => throw new NotSupportedException();
			public IExpirationDateRestrictionHolder ExpirationDateRestrictionHolder => throw new NotSupportedException();
			public IRestrictionHolder<int> AppRestrictionHolder => throw new NotSupportedException();
			public IPlus7PremiumRestrictionHolder Plus7PremiumRestrictionHolder => throw new NotSupportedException();
			public IRestrictionHolder<int> WorkflowRestrictionHolder => throw new NotSupportedException();
			public IRestrictionHolder<int> ShiftRestrictionHolder => throw new NotSupportedException();

			public Task CheckAllRestrictionsAsync(CancellationToken cancellationToken = default) => throw new NotSupportedException();

			public Task CheckRestrictionsForEvaluationRestrictionAsync(CancellationToken cancellationToken = default) =>
				IsStaffLimitReached ? throw new StaffLimitReachedException() : Task.CompletedTask;
		}

		/// <summary>
		/// Echoes the requested staff id in the trend, so the OK case can check that staff 5
		/// reached the core.
		/// </summary>
		private class TimeAccountTrendCore : ITimeAccountTrendCore
		{
			public Task<TimeAccountTrendDto> GenerateTimeAccountTrendAsync(long staffId, CalculationMonthRangeDto calculationMonths, CancellationToken cancellationToken = default) =>
				Task.FromResult(new TimeAccountTrendDto { StaffId = staffId });
		}

		/// <summary>
		/// SendAsync registers this one instance for every request, so a flag set by one test stays
		/// set for the next request.
		/// </summary>
		private static readonly RestrictionCore restrictionCore = new RestrictionCore();

		private static async Task<(HttpStatusCode, string)> SendAsync(HttpRequestMessage request, long? userId)
		{
			// A new container and configuration per request keeps registrations apart between
			// requests. FeatureHandler is registered as a type, so the container builds it with
			// FeatureCore and the other instances resolved from this container.
			var container = new UnityContainer()
				.RegisterInstance<IFeatureCore>(new FeatureCore())
				.RegisterInstance<IUserRightHandlerForStaffGroups>(new UserRightHandlerForStaffGroups())
				.RegisterInstance<IRestrictionCore>(restrictionCore)
				.RegisterInstance<ITimeAccountTrendCore>(new TimeAccountTrendCore())
				.RegisterType<IFeatureHandler, FeatureHandler>();
			var config = new HttpConfiguration { DependencyResolver = new UnityWebApiDependencyResolver(container) };
			// Applies the program's Web API configuration, so the requests below are routed and
			// filtered by it.
			WebApiConfig.Register(config);
			// The principal as the sign-in module sets it on the request's thread.
			Thread.CurrentPrincipal = userId == null
				? new ClaimsPrincipal(new ClaimsIdentity())
				: new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, userId.ToString()), new Claim(ClaimTypes.Name, "user" + userId) }, SignInModule.AuthenticationType));
			// HttpServer handles the request in memory; no socket is opened.
			using var invoker = new HttpMessageInvoker(new HttpServer(config));
			using var response = await invoker.SendAsync(request, CancellationToken.None);
			// The body is read as text so each test can search it for an exception name or a
			// value.
			return (response.StatusCode, await response.Content.ReadAsStringAsync());
		}

		/// <summary>VerifyFeature: no signed-in user gives 401, a user without the feature's right 403; AccessResource: a staff outside the user's staff groups 403.</summary>
		[Theory]
		[InlineData(null, 5, HttpStatusCode.Unauthorized, "UserIsNotAuthorized")]
		[InlineData(2L, 5, HttpStatusCode.Forbidden, "UserCannotUseFeatureException")]
		[InlineData(1L, 7, HttpStatusCode.Forbidden, "UserIsNotAuthorizedToAdministrateOtherResourcesException")]
		[InlineData(1L, 5, HttpStatusCode.OK, "1")]
		public async Task VerifyFeatureChecksUserFeatureAndResources(long? userId, long staffId, HttpStatusCode expectedStatus, string expectedContent)
		{
			// The staffId parameter goes into StaffSelection.StaffId, the value that decides the
			// AccessResource outcome: 5 is in group 10, 7 is not.
			var request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1/api/filter-test/working-day-list")
			{
				Content = new StringContent($"{{\"StaffSelection\":{{\"StaffId\":{staffId}}},\"TimeFrameSelection\":{{\"Year\":2024}}}}", Encoding.UTF8, "application/json")
			};

			var (status, content) = await SendAsync(request, userId);

			Assert.Equal(expectedStatus, status);
			// Contains lets the expected text be an exception name inside a larger error body.
			Assert.Contains(expectedContent, content);
		}

		/// <summary>The time account trend action verifies the feature and the staff of its settings itself.</summary>
		[Theory]
		[InlineData(2L, 5, HttpStatusCode.Forbidden, "UserCannotUseFeatureException")]
		[InlineData(1L, 7, HttpStatusCode.Forbidden, "UserIsNotAuthorizedToAdministrateOtherResourcesException")]
		[InlineData(1L, 5, HttpStatusCode.OK, "\"StaffId\":5")]
		public async Task TimeAccountTrendChecksUserFeatureAndStaff(long userId, long staffId, HttpStatusCode expectedStatus, string expectedContent)
		{
			// Reset because restrictionCore is static and another test may have left the flag set.
			restrictionCore.IsStaffLimitReached = false;
			// Served by the program's own time account trend controller; the OK case expects the
			// body built by the fake TimeAccountTrendCore, so "StaffId":5 shows the request
			// reached it.
			var request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1/api/time-account-trend/generate-time-account-trend")
			{
				Content = new StringContent($"{{\"StaffId\":{staffId},\"Months\":{{\"From\":{{\"Year\":2024,\"Month\":1}},\"To\":{{\"Year\":2024,\"Month\":2}}}}}}", Encoding.UTF8, "application/json")
			};

			var (status, content) = await SendAsync(request, userId);

			Assert.Equal(expectedStatus, status);
			Assert.Contains(expectedContent, content);
		}

		/// <summary>CheckRestrictions: a violated licence restriction for evaluation is answered with 403 and its exception type.</summary>
		[Theory]
		[InlineData(true, HttpStatusCode.Forbidden, "StaffLimitReached")]
		[InlineData(false, HttpStatusCode.OK, "evaluated")]
		public async Task CheckRestrictionsRefusesWhileARestrictionIsViolated(bool isStaffLimitReached, HttpStatusCode expectedStatus, string expectedContent)
		{
			// Sets the shared flag that RestrictionCore's evaluation check reads; true makes it
			// throw, which the test expects to come back as 403.
			restrictionCore.IsStaffLimitReached = isStaffLimitReached;

			// User 1 is signed in for both cases, so only the flag changes between them.
			var (status, content) = await SendAsync(new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1/api/filter-test/evaluation"), 1);

			Assert.Equal(expectedStatus, status);
			Assert.Contains(expectedContent, content);
		}
	}
}
