using System;

namespace IXSALIA.TMWeb.TMWebApi
{
	public static class WebApiApplicationConstants
	{
		/// <summary>
		/// How long the security stamp of a signed-in user is trusted before it is compared with the stored one again.
		/// </summary>
		public static readonly TimeSpan SecurityStampValidationInterval = TimeSpan.FromMinutes(30);
	}
}
