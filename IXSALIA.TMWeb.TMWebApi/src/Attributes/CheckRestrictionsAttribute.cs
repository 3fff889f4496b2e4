using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using IXSALIA.TMWeb.TMWebApi.Controllers.Utils;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Restriction;
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebApi.Attributes
{
	/// <summary>
	/// Lets an evaluation action run only while the licence restrictions for evaluation hold (expiry date, amount of staff,
	/// amount of shift users; <see cref="IRestrictionCore.CheckRestrictionsForEvaluationRestrictionAsync"/>); a violated one is
	/// answered with 403 and its exception type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class CheckRestrictionsAttribute : ActionFilterAttribute
	{
		public override async Task OnActionExecutingAsync(HttpActionContext actionContext, CancellationToken cancellationToken)
		{
			var restrictionCore = (IRestrictionCore)actionContext.Request.GetDependencyScope().GetService(typeof(IRestrictionCore))
			                      ?? throw new InvalidOperationException($"no {nameof(IRestrictionCore)} is registered");

			try
			{
				await restrictionCore.CheckRestrictionsForEvaluationRestrictionAsync(cancellationToken);
			}
			catch (TMWebBaseException exception)
			{
				actionContext.Response = HttpUtils.CreateErrorResponse(actionContext.Request, HttpStatusCode.Forbidden, exception);
			}
		}
	}
}
