using System.Configuration;
namespace IXSALIA.TMWeb.TMWebUtils.AppConfig {
	public static class AppConfigUtils {
		/// <summary>
		/// The value of the appSettings entry with the key, or null if there is none.
		/// </summary>
		public static string GetValueAsString(string key) {
			return ConfigurationManager.AppSettings[key];
		}
	}
}
