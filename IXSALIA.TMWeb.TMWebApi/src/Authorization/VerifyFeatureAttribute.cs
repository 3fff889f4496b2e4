/*
 * Gates a Web API action behind a feature. It reads the caller's user id from the request
 * principal and resolves an IFeatureHandler from the request's dependency scope. It first asks
 * whether the user may use the feature at all, then asks once per resource named by the arguments
 * of parameters marked with AccessResourceAttribute. The first failing check sets the response,
 * which keeps the action from running; when every check passes the response stays unset and the
 * action runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Controllers.Utils;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebException.Authorization;
using IXSALIA.TMWeb.TMWebException.User;

namespace IXSALIA.TMWeb.TMWebApi.Authorization
{
	/// <summary>
	/// Lets the action run only for a signed-in user (else 401) who may use the feature (else 403) on every resource the
	/// parameters marked with <see cref="AccessResourceAttribute"/> name (else 403).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class VerifyFeatureAttribute : ActionFilterAttribute
	{
		public VerifyFeatureAttribute(FeatureTypeWebApi feature)
		{
			Feature = feature;
		}

		public FeatureTypeWebApi Feature { get; }

		public override async Task OnActionExecutingAsync(HttpActionContext actionContext, CancellationToken cancellationToken)
		{
			long? userId = TMWebBaseController.GetIdOfUser(actionContext.RequestContext.Principal);

			if (userId == null)
			{
				actionContext.Response = HttpUtils.CreateErrorResponse(actionContext.Request, HttpStatusCode.Unauthorized, new UserIsNotAuthorizedException());
				return;
			}

			var featureHandler = (IFeatureHandler)actionContext.Request.GetDependencyScope().GetService(typeof(IFeatureHandler))
			                     ?? throw new InvalidOperationException($"no {nameof(IFeatureHandler)} is registered");

			// The general feature check comes first, so a user without the feature gets 403 with
			// the feature's number even when the action marks no parameter.
			if (!await featureHandler.CanUserUseFeatureAsync(userId.Value, Feature, null, cancellationToken))
			{
				actionContext.Response = HttpUtils.CreateErrorResponse(actionContext.Request, HttpStatusCode.Forbidden, new UserCannotUseFeatureException((int)Feature));
				return;
			}

			foreach (HttpParameterDescriptor parameter in actionContext.ActionDescriptor.GetParameters())
			{
				AccessResourceAttribute accessResource = parameter.GetCustomAttributes<AccessResourceAttribute>().FirstOrDefault();

				// Unmarked parameters, and marked ones that have no bound argument, are skipped,
				// so only values that were actually bound are checked.
				if (accessResource == null || !actionContext.ActionArguments.TryGetValue(parameter.ParameterName, out object value))
				{
					continue;
				}

				// Checking stops at the first denied resource; e.g. staff ids [3, 7] with 3 denied
				// answer 403 without asking about 7.
				foreach (KeyValuePair<ResourceType, long> resource in accessResource.GetResources(value))
				{
					if (!await featureHandler.CanUserAccessResourceAsync(userId.Value, Feature, resource.Key, resource.Value, cancellationToken))
					{
						actionContext.Response = HttpUtils.CreateErrorResponse(actionContext.Request, HttpStatusCode.Forbidden, new UserIsNotAuthorizedToAdministrateOtherResourcesException());
						return;
					}
				}
			}
		}
	}
}
