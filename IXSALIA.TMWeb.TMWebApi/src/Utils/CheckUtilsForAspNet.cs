using System.Net;
using System.Web.Http;

namespace IXSALIA.TMWeb.TMWebApi.Utils
{
	/// <summary>
	/// Checks of request values that answer a failed check as a client error.
	/// </summary>
	public static class CheckUtilsForAspNet
	{
		/// <summary>
		/// A missing value (e.g. an empty request body) is a bad request.
		/// </summary>
		public static void EnsureNotNull(object value)
		{
			if (value == null)
			{
				throw new HttpResponseException(HttpStatusCode.BadRequest);
			}
		}
	}
}
