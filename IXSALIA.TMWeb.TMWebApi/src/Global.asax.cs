using System;
using System.IO;
using System.Web;
using System.Web.Http;
using IXSALIA.Library.Utils.Logging;

namespace IXSALIA.TMWeb.TMWebApi
{
	/// <summary>
	/// The program's start: the web host raises <see cref="Application_Start"/> once per application domain.
	/// </summary>
	public class WebApiApplication : HttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
			log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(Server.MapPath("~/Log4Net.config")));
			var logger = LoggingFactory.CreateLogger(typeof(WebApiApplication));
			GlobalConfiguration.Configure(WebApiConfig.Register);
			logger.Info("application started");
		}
	}
}
